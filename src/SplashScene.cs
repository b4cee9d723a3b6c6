/*
 * Hides its texture on wake, then loads MainScene straight away.
 */
using UnityEngine;
public class SplashScene : MonoBehaviour
{
    public UITexture _Texture;
	// Use this for initialization
	void Awake () {
        _Texture.enabled = false;
        Application.LoadLevel("MainScene");
	}
}
