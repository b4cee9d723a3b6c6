/*
 * Serves a popup through a static instance set in Awake, which also hides it at once. showLayer
 * grows m_Window from zero scale to full size over 0.2 seconds, while the cancel button and
 * hideLayer just deactivate it.
 */
using UnityEngine;
using LorveRo;

public class CoverInfoLayer : MonoBehaviour {

	public GameObject m_Window;
	public UIButton m_ButtonCancel;
	private static CoverInfoLayer _instance;
	public static CoverInfoLayer instance {
		get {
			return _instance;
		}
		
	}
	// Use this for initialization
	void Awake () {
		_instance = this;
		gameObject.SetActive (false);
		UIEventListener.Get (m_ButtonCancel.gameObject).onClick += OnCancel;
	}
	
	void Start () {
		
	}

	void Update () {
		
	}
	
	void OnCancel (GameObject obj){
		hideLayer ();
	}

	//显示内容
	public void showLayer(){
		// The activeSelf check keeps a repeat call from restarting the scale-in.
		if (!gameObject.activeSelf) {
			m_Window.transform.localScale = Vector3.zero;
			TweenScale.Begin (m_Window,0.2f,Vector3.one);
			gameObject.SetActive (true);
		}
	}

	//需要隐藏了
	public void hideLayer(){
		if (gameObject.activeSelf) {
			gameObject.SetActive (false);
		}
	}


}
