using UnityEngine;

/// <summary>
/// The garage's 3D view: keeps the garage camera on the machine that is on show.
/// </summary>
public class EasyTouchMyInput : MonoSingleton<EasyTouchMyInput>
{
	public Transform m_target;
	/// <summary>
	/// Where the camera sits, seen from the machine.
	/// </summary>
	public Vector3 m_cameraOffset = new Vector3(0f, 3f, -8f);

	void Awake()
	{
		base.Awake();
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
