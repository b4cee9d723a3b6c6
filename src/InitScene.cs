using UnityEngine;

public class InitScene : MonoBehaviour {

	public UITexture _Texture;
	// Use this for initialization
	void Awake () {
		// This scene only hands over to SplashScene as soon as it loads.
		Application.LoadLevel("SplashScene");
	}
}
