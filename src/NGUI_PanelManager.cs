using UnityEngine;

/// <summary>
/// Holds a startup flag shared across scenes; the flag is static, so it lives as long as the
/// process.
/// </summary>
public class NGUI_PanelManager : MonoSingleton<NGUI_PanelManager> {
	/// <summary>
	/// Starts true on each process start.
	/// </summary>
	public static bool m_isFirstLogin = true;
	public NGUI_PanelManager() {

	}
	// Use this for initialization
	void Awake () {
		base.Awake();
	}
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
