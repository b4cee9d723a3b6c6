using UnityEngine;

public class TranTest : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        Example();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Moves each direct child 10 units along this transform's up in world space. Grandchildren
    /// move only with their parents.
    /// </summary>
    void Example()
    {
        // 将当前变换的每个子对象向上移动10个单位
        foreach (Transform child in transform)
        {
            child.position += transform.up * 10;
        }
    }
}
