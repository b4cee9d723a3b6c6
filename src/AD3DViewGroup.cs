/*
 * Groups AD3DView children under one object that deactivates itself in Awake, so Start and its
 * XQNative.initAD call wait until it is activated again. The static startResetTexure locates the
 * group by the object name "AD3DViewGroup" and forwards resetTexture to every child view.
 */
using UnityEngine;
using LorveRo;

public class AD3DViewGroup : MonoBehaviour {
	float refreshTime = 5.0f;

	void Awake () 
	{
		this.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start () 
	{
		XQNative.instance.initAD();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	void updateTexture()
	{
		AD3DView[] items = this.gameObject.GetComponentsInChildren<AD3DView>();
		for(int i=0;i<items.Length;i++)
		{
			items[i].updateTexture();
		}
	}
	public static void startResetTexure()
	{
		// Returns without effect when no object has this name or it lacks the component.
		GameObject ADViewGroup = GameObject.Find("AD3DViewGroup");
		if(ADViewGroup == null)
		{
			return;
		}
		AD3DViewGroup group = ADViewGroup.GetComponent<AD3DViewGroup>();
		if(group == null)
		{
			return;
		}
		group.resetTexture();
	}
	public void resetTexture()
	{
		AD3DView[] items = this.gameObject.GetComponentsInChildren<AD3DView>();
		for(int i=0;i<items.Length;i++)
		{
			items[i].resetTexture();
		}
	}
}
