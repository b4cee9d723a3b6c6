/*
 * Draws a touch button with OnGUI; its rect is placed in inches through the screen dpi, and its
 * height follows the aspect ratio of the normal texture. While the finger that began inside the
 * rect stays down, each EasyTouch On_TouchDown for that finger sends messageString to SendToObject
 * through SendMessage. Lifting that finger, or disabling the component, sends "NoRotate" and
 * restores the normal texture. While activated, the rect is registered again as an EasyTouch
 * reserved area on each OnGUI pass.
 */
using UnityEngine;
public class RotateButton : MonoBehaviour
{
	public int guiDepth;						
	public float pointx;
	public float pointy;
	public float width;
	
	public Texture2D normalTexture;				
	public Texture2D touchTexture;				
	public Transform SendToObject;				
	private Texture2D CurrentTexture;				

	public Rect DrawRect;							
	public int FingerIndex = -1;				
	public bool isDraged = false;				
	public bool enable = true;					
	public bool showDebugArea = true;			
	public bool isActivated = true;				
	public string messageString=string.Empty;
	
	private float dpi = 96;						
	private float scaleTex = 1f;					
	
	public void setEnable(bool b)
	{
		this.enable = b;
	}
	
	void Awake ()
	{
		// Width divided by height of normalTexture, so the texture must be assigned; a 200 by 100
		// texture gives 2.
		this.scaleTex = normalTexture.width / (float)normalTexture.height;
		
		this.dpi = Screen.dpi;
		if(dpi == 0) 
			dpi = 96;
		
		CurrentTexture=normalTexture;
	}
	
	void Start ()
	{
		// Runs after Awake, so dpi and scaleTex are ready when the rect is computed.
		SetRect();
	}
	
	void Update ()
	{
	}
	
	public void SetRect(float x,float y, float w)
	{
		pointx = x;
		pointy = y;
		width = w;
		
		SetRect();
	}
	
	public void SetRect()
	{
		// At dpi 96 with width 0.5 and a ratio of 2, the rect is 48 by 24 pixels; big screens
		// double both size and position.
		this.DrawRect.width = width * dpi;
		this.DrawRect.height = this.DrawRect.width / scaleTex;
		
		this.DrawRect.x = pointx * dpi - DrawRect.width / 2;
		this.DrawRect.y = Screen.height - pointy * dpi - DrawRect.height / 2;
		
		
		if(MathTools.IsBigScreen()){
			this.DrawRect.width = width * dpi * 2;
			this.DrawRect.height = this.DrawRect.width / scaleTex;
			
			this.DrawRect.x = pointx * dpi * 2 - DrawRect.width / 2;
			this.DrawRect.y = Screen.height - pointy * dpi * 2- DrawRect.height / 2;
		}
	}
	
	
	void OnEnable()
	{
		SubscribeEvent();
	}
	
	void OnDisable()
	{
		// Sends "NoRotate" whenever SendToObject is set, even if no touch was held.
		OnTouchUp();
		
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	private void UnsubscribeEvent()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
		
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		
		if(Application.isPlaying)
		{
			EasyTouch.RemoveReservedArea(DrawRect);
		}
	}
	
	private void SubscribeEvent()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
		
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	private void On_TouchStart(Gesture gesture)
	{	
		// All three conditions must hold before a touch is captured; otherwise FingerIndex stays
		// -1 and later events for that finger are ignored.
		if((gesture.IsInRect(DrawRect,true)) && (enable) && isActivated){
			
			FingerIndex =gesture.fingerIndex;
			CurrentTexture = touchTexture;
			//表示在控制区内，正在被拿着
			isDraged = true;
		}
	}
	
	private void On_TouchDown(Gesture gesture)
	{
		if(enable && isActivated && (gesture.fingerIndex == FingerIndex) && SendToObject)
		{
			// With Unity's default options, SendMessage logs an error if no script on the target
			// has a method named messageString.
			SendToObject.SendMessage(messageString);
		}
	}
	
	private void On_TouchUp(Gesture gesture)
	{
		if( isActivated && (gesture.fingerIndex == FingerIndex)){
			OnTouchUp();
		}
	}
	
	private void OnTouchUp()
	{
		FingerIndex = -1;
		
		if(SendToObject)
			SendToObject.SendMessage("NoRotate");
		
		CurrentTexture = normalTexture;
		
		isDraged=false;
	}
	
	
	void OnGUI()
	{
		if(enable)
		{
			GUI.depth = guiDepth;
			
			if(showDebugArea && Application.isEditor)
				GUI.Box(DrawRect,string.Empty);		
			
			if(isActivated){
				
				if(Application.isPlaying)
				{
					EasyTouch.RemoveReservedArea(DrawRect);
					
					EasyTouch.AddReservedArea(DrawRect);
				}
				
			}else {
				
				if(Application.isPlaying)
				{
					EasyTouch.RemoveReservedArea(DrawRect);
				}
			}
			
			if( CurrentTexture)
				GUI.DrawTexture(DrawRect,CurrentTexture);
		}
	}
}
