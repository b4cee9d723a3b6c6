/*
 * Scales the light panel's clip region and the light tween to the loading background's width.
 * Loading.Start is called first so that width is already screen-fitted when it is read.
 */
using UnityEngine;

public class LoadingLight : MonoSingleton<LoadingLight>
{
    public GameObject m_light;
    public LoadingLight ()
	{
	}

	void Awake(){
		base.Awake ();
	}

    void Start()
    {
        base.Start();
        MonoSingleton<Loading>.instance.Start();
        // Only the x and z parts of the clip region and the tween's x endpoints are multiplied by
        // width / 1024; y and w stay the same. A width of 1365 gives a factor of about 1.33.
        gameObject.transform.GetComponent<UIPanel>().baseClipRegion = new Vector4((gameObject.transform.GetComponent<UIPanel>().baseClipRegion.x) * (MonoSingleton<Loading>.instance.m_background.GetComponent<UISprite>().width) / 1024.0f, (gameObject.transform.GetComponent<UIPanel>().baseClipRegion.y), gameObject.transform.GetComponent<UIPanel>().baseClipRegion.z * (MonoSingleton<Loading>.instance.m_background.GetComponent<UISprite>().width) / 1024.0f, (gameObject.transform.GetComponent<UIPanel>().baseClipRegion.w));
        m_light.GetComponent<TweenPosition>().from.x = m_light.GetComponent<TweenPosition>().from.x * (MonoSingleton<Loading>.instance.m_background.GetComponent<UISprite>().width) / 1024.0f;
        m_light.GetComponent<TweenPosition>().to.x = m_light.GetComponent<TweenPosition>().to.x * (MonoSingleton<Loading>.instance.m_background.GetComponent<UISprite>().width) / 1024.0f;
    }
    void Update()
    {

    }
}
