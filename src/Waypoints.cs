/*
 * Holds the level's waypoint objects. Start moves each one to the height of the current
 * excavator's FloorOffer and schedules ShowFirst after the follow camera's walk time. ShowFirst
 * switches the first waypoint to normal display.
 */
using UnityEngine;

public class Waypoints : MonoSingleton<Waypoints>
{
    public GameObject[] m_waypoints;
    public GameObject m_followCamera;
    public float m_delayTime;
   
    void Start()
    {
        // Needs an object named FollowCamera with a WalkCircle component; if either is missing,
        // the next line throws.
        m_followCamera = GameObject.Find("FollowCamera");
        m_delayTime = m_followCamera.GetComponent<WalkCircle>().m_walkTime;
        Invoke("ShowFirst", m_delayTime);
        for (int i = 0; i < m_waypoints.Length; i++)
        {
            // Empty slots are skipped, and only y changes while x and z are kept. A player type
            // other than the three listed leaves the position unchanged.
            if (m_waypoints[i])
            {
                if (GameConfig.nPlayerType == EPlayerType.Normal)
                {
                    m_waypoints[i].transform.position = new Vector3(m_waypoints[i].transform.position.x, GameObject.Find("Excavator/FloorOffer").transform.position.y, m_waypoints[i].transform.position.z);
                }
                else if (GameConfig.nPlayerType == EPlayerType.Mini)
                {
                    m_waypoints[i].transform.position = new Vector3(m_waypoints[i].transform.position.x, GameObject.Find("Excavator_Small/FloorOffer").transform.position.y, m_waypoints[i].transform.position.z);
                }
                else if (GameConfig.nPlayerType == EPlayerType.Huge)
                {
                    m_waypoints[i].transform.position = new Vector3(m_waypoints[i].transform.position.x, GameObject.Find("Excavator_Big/FloorOffer").transform.position.y, m_waypoints[i].transform.position.z);
                }
            }
        }
    }

    //展示第一个任务点
    public void ShowFirst()
    {
        // Requires slot 0 to hold an object with a Waypoint component when the delayed call fires.
        m_waypoints[0].GetComponent<Waypoint>().DisplayStyle = Waypoint.Display.Normal;
    }

    void Update()
    {

    }
}
