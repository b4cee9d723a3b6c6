using UnityEngine;

/// <summary>
/// The garage's 3D view: keeps the garage camera on the machine that is on show, and a swipe turns
/// it around that machine.
/// </summary>
public class EasyTouchMyInput : MonoSingleton<EasyTouchMyInput>
{
	public Transform m_target;
	/// <summary>
	/// Where the camera sits, seen from the machine.
	/// </summary>
	public Vector3 m_cameraOffset = new Vector3(0f, 3f, -8f);

	Vector2 ptCache;

	void Awake()
	{
		base.Awake();
	}

	void OnEnable()
	{
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
	}

	void OnDisable()
	{
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
	}

	void On_SwipeStart(Gesture gesture)
	{
		ptCache = gesture.position;
	}

	/// <summary>
	/// While the garage shows, 0.3 degrees around the machine per pixel of finger travel across.
	/// </summary>
	void On_Swipe(Gesture gesture)
	{
		if (NGUI_GameState.m_gameState != NGUI_EGameState.Garage || m_target == null)
		{
			return;
		}
		Transform camera = MonoSingleton<NGUI_Garage>.instance.m_3dCamera.transform;
		Quaternion turn = Quaternion.AngleAxis((gesture.position.x - ptCache.x) * 0.3f, Vector3.up);
		camera.position = m_target.position + turn * (camera.position - m_target.position);
		camera.LookAt(m_target);
		ptCache = gesture.position;
	}

	/// <summary>
	/// The machine on show is the cover's model at the garage's current index.
	/// </summary>
	public void SetTarget()
	{
		m_target = ((GameObject)MonoSingleton<NGUI_CoverPanel>.instance.m_arrExcavator[MonoSingleton<NGUI_Garage>.instance.m_currentExcavator]).transform;
	}

	public void ReSetCamera()
	{
		Transform camera = MonoSingleton<NGUI_Garage>.instance.m_3dCamera.transform;
		camera.position = m_target.position + m_cameraOffset;
		camera.LookAt(m_target);
	}
}
