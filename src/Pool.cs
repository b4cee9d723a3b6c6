using UnityEngine;

/// <summary>
/// 水池
/// </summary>
public class Pool : MonoBehaviour{
    public float m_riseTime = 5f;
	// Use this for initialization
	void Start () 
    {
    }
	
    /// <summary>
    /// 开始上升水池
    /// </summary>
    public void BeginRise()
    {
        Vector3[] pathPoints = iTweenPath.GetPath("PoolRise");
        // The pool moves along the "PoolRise" path in m_riseTime seconds at constant speed. iTween
        // calls OnComplete on this object at the end.
        iTween.MoveTo(this.gameObject, iTween.Hash("path", pathPoints, "time", m_riseTime, "oncomplete", "OnComplete", "easetype", "linear"));
    }
    /// <summary>
    /// 水池上升完成以后
    /// </summary>
    public void OnComplete()
    {
        // Stars are counted 5 seconds after the rise finishes.
        MonoSingleton<GameTask>.instance.Invoke("CalStars", 5f);
    }
	// Update is called once per frame
	void Update () {
        
	}

}
