using UnityEngine;

/// <summary>
/// Keeps the last checkpoint the player drove through (ResetPoint) and puts the player back there
/// on a relive.
/// </summary>
public class ResetPointManager : MonoBehaviour
{
	static ResetPointManager _instance;
	Transform m_currentPoint;

	public static ResetPointManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	public void SetCurrentPoint(Transform point)
	{
		m_currentPoint = point;
	}

	public void ResetPoint()
	{
		if (m_currentPoint == null)
		{
			return;
		}
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		player.position = m_currentPoint.position;
		player.rotation = m_currentPoint.rotation;
	}
}
