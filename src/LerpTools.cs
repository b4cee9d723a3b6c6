using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a part between begin and end poses along the curve; parts with the same group can be
/// driven together.
/// </summary>
public class LerpTools : MonoBehaviour
{
    /// <summary>
    /// 组件列表
    /// </summary>
    public static Dictionary<int, List<LerpTools>> list = new Dictionary<int, List<LerpTools>>();


    /// <summary>
    /// 变量  0~1
    /// </summary>
    float t;

    /// <summary>
    /// 曲线
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));



    /// <summary>
    /// 引用
    /// </summary>
    public Transform myTransform;


    /// <summary>
    /// 位置开始
    /// </summary>
    public Vector3 position_begin;
    /// <summary>
    /// 旋转开始
    /// </summary>
    public Vector3 rotation_begin;



    /// <summary>
    /// 位置结束
    /// </summary>
    public Vector3 position_end;
    /// <summary>
    /// 旋转结束
    /// </summary>
    public Vector3 rotation_end;


    /// <summary>
    /// 组别
    /// </summary>
    public int group = 0;

    /// <summary>
    /// 外部属性
    /// </summary>
    public float T
    {
        get
        {
            return t;
        }

        set
        {
            t = value;

            // Setting T applies the pose immediately, so myTransform must already be set in Start.
            Lerp(t);
        }
    }

    // Use this for initialization
    void Start()
    {
        //初始化
        myTransform = transform;

        Add();
    }

    void OnDestroy()
    {
        Remove();
    }


    /// <summary>
    /// 改变
    /// </summary>
    /// <param name="t"></param>
    public void Lerp(float t)
    {
        //插值
        float weight = animationCurve.Evaluate(t);

        //位置
        myTransform.localPosition = Vector3.Lerp(position_begin, position_end, weight);

        //旋转
        myTransform.localEulerAngles = Vector3.Lerp(rotation_begin, rotation_end, weight);

    }

    /// <summary>
    /// 根据组别进行插值
    /// </summary>
    /// <param name="group"></param>
    /// <param name="t"></param>
    public static void LerpByGroup(int group, float t)
    {
        //循环
        foreach (var item in list[group])
        {
            // A group no component has joined is not a key, so this throws.
            item.Lerp(t);
        }
    }



    /// <summary>
    /// 添加
    /// </summary>
    public void Add()
    {
        // Calling Add twice lists the component twice, so group lerps apply it twice.
        if (!list.ContainsKey(group))
        {
            list[group] = new List<LerpTools>();
        }
        list[group].Add(this);
    }

    /// <summary>
    /// Uses the current group; changing group after Add leaves the old entry.
    /// </summary>
    public void Remove()
    {
        list[group].Remove(this);
    }

}
