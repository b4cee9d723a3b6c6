/*
 * Counts a label from m_goldNum toward m_goldNumEnd at 100 units per second and displays the
 * floored value; Start first shows GameSave's goldNum as is.
 */
using UnityEngine;

public class NumberChange : MonoBehaviour
{
    public float m_goldNum;
    public float m_goldNumEnd;
    public float m_totalTime = 3;
    public UILabel m_label;

    void Start()
    {
        m_label = transform.GetComponent<UILabel>();
        m_label.text = GameSave.instance.goldNum + "";

    }

    void OnGUI()
    {
    }
    void Update()
    {

        // A gap within 0.1 leaves the label alone. The clamp stops overshoot, so 99.5 heading to
        // 100 with a step of 1.6 lands exactly on 100.
        if (m_goldNumEnd - m_goldNum > 0.1)
        {
            m_goldNum = m_goldNum + Time.deltaTime * 100;
            if (m_goldNum >= m_goldNumEnd)
            {
                m_goldNum = m_goldNumEnd;
            }
            m_label.text = Mathf.FloorToInt(m_goldNum).ToString();
        }

        if (m_goldNumEnd - m_goldNum < -0.1)
        {
            m_goldNum = m_goldNum - Time.deltaTime * 100;
            if (m_goldNum <= m_goldNumEnd)
            {
                m_goldNum = m_goldNumEnd;
            }
            m_label.text = Mathf.FloorToInt(m_goldNum).ToString();
        }
    }
}
