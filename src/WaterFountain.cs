using UnityEngine;
/// <summary>
/// 水柱
/// </summary>
public class WaterFountain : MonoBehaviour{
    private ParticleEmitter particleEmitter;//水柱的粒子发射器
    private bool isFinish;  // 人物完成出现这个水柱

    void Awake()
    {
        particleEmitter = this.GetComponent<ParticleEmitter>();
    }
    /// <summary>
    /// 显示提示水柱
    /// </summary>
    public void Show()
    {
        particleEmitter.emit = true;
    }
    /// <summary>
    /// 隐藏水柱
    /// </summary>
    public void Hide()
    {
        particleEmitter.emit = false;
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="pos"></param>
    public void SetPos(Vector3 pos)
    {
        gameObject.transform.localPosition = pos;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerStay(Collider other)
    {
        // The layer is read from the root, so any child collider of the player counts. isFinish
        // limits this to the first contact.
        if (other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player") && !isFinish)
        {
            this.Show();
            // Task 0 is completed and its counter raised by 1 once per fountain, since isFinish is
            // never reset.
            MonoSingleton<GameTask>.instance.CompleteTask(0);
            isFinish = true;
            MonoSingleton<GameUI_TaskBoard>.instance.AddContentToTaskItem(0, 1);
        }
    }
}
