/*
 * Draws an on-screen touch pad with OnGUI: a background rect and a smaller centred hand rect, both
 * sized in inches through the screen dpi. A touch that starts inside the background while the pad
 * is enabled and activated records its finger and starts swapping the background between the
 * left-light and right-light textures every 0.2 seconds. Releasing that finger, or disabling the
 * component, restores the no-light texture, recentres the hand and sets
 * SoundController.Instance.ExcavatorOnFirePitchFactorTemp to 0. Touch events come from EasyTouch,
 * subscribed in OnEnable, and both rects are registered again as EasyTouch reserved areas on each
 * OnGUI pass while activated.
 */
using UnityEngine;
public class MoveHand_Light : MonoBehaviour
{
	/// <summary>
	/// Dead-zone radius in inches for ComputeDeadZone; SetRect sets it to 0.2, or 0.4 on big
	/// screens.
	/// </summary>
	private float zoneRadius = 0.2f;				
	public bool resetFingerExit;				
	public int guiDepth;						
	public float pointx;
	public float pointy;
	public float width;
	public float height;
	
	private float dpi = 96;						
	public Texture2D CurrentBGTexture = null;		
	
	private Rect BgRect;						
	
	public Texture2D BGTextureLeftLightOn;		
	public Texture2D BGTextureRightLightOn;
	public Texture2D BGTextureNoLightOn;
	public Texture2D BGTextureHand;		
	private Rect handRect;						
	public bool enable = true;					
	public bool showDebugArea = true;			
	public bool isActivated = true;				
	public bool autoMatic = true;
	/// <summary>
	/// The finger that started the touch, or -1 when no touch is held.
	/// </summary>
	public int FingerIndex = -1;				
	public bool isDraged = false;				
	private Rect dragRect;						
	
	
	
	private int joystickIndex = -1;		
	private bool virtualJoystick = true;		
	private Vector2 joystickCenter;				
	private Vector2 centerPoint;	
	
	private float changeTimeTmp = 0;
	private float changeTime = 0.2f;
	
	private bool isMoveing = false;
	
	private Vector2 pointCache;
	private Vector2 pointTemp;
	
	void Awake()
	{
		dpi = Screen.dpi;
		// Screen.dpi is 0 when the platform cannot report it, so 96 is used in that case.
		if(dpi == 0) 
			dpi = 96;
		
		CurrentBGTexture=BGTextureNoLightOn;
		
		// Runs before Start, so the rects use the inspector values of pointx, pointy, width and
		// height; the values set in Start take effect only on a later SetRect call.
		SetRect();
	}
	
	// Use this for initialization
	void Start ()
	{
		pointx=0.4f;
		pointy=0.4f;
		width=0.6f;
		height=0.6f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isMoveing){
			
			changeTimeTmp += Time.deltaTime;
			if(changeTimeTmp >= changeTime){
				
				changeTimeTmp = 0;
				
				// Starting from the no-light texture, the first swap gives the left texture, and
				// after that it alternates between left and right.
				if(CurrentBGTexture != BGTextureLeftLightOn){
					CurrentBGTexture = BGTextureLeftLightOn;
				}else{
					CurrentBGTexture = BGTextureRightLightOn;
				}
			}
		}
	}
	
	/// <summary>
	/// Inch values times dpi give pixels, and y is measured up from the bottom of the screen. At
	/// dpi 96 with width 0.6 and pointx 0.4, the background is 57.6 pixels wide and x = 38.4 - 28.8
	/// = 9.6; big screens double every size and position.
	/// </summary>
	public void SetRect()
	{
		BgRect.width = (width * dpi);
		BgRect.height = (height * dpi);
		BgRect.x = (pointx * dpi) - BgRect.width/2;
		BgRect.y = Screen.height - (pointy * dpi) - BgRect.height/2;
		
		zoneRadius=0.2f;
		
		if(MathTools.IsBigScreen()){
			BgRect.width = (width * dpi * 2);
			BgRect.height = (height * dpi * 2);
			BgRect.x = (pointx * dpi * 2) - BgRect.width/2;
			BgRect.y = Screen.height - (pointy * dpi * 2) - BgRect.height/2;
			
			zoneRadius=0.4f;
		}
		
		// The hand rect is 40 percent of the background and centred in it; centerPoint keeps that
		// centre so the hand can be recentred on release.
		dragRect.width =  BgRect.width * 0.4f;
		dragRect.height = BgRect.height  * 0.4f;
		dragRect.x = BgRect.x + (BgRect.width  - dragRect.width) * 0.5f;
		dragRect.y = BgRect.y + (BgRect.height  - dragRect.height) * 0.5f;
		centerPoint.x = dragRect.x + dragRect.width * 0.5f;
		centerPoint.y = dragRect.y + dragRect.height * 0.5f;
		
	}
	
	void OnEnable()
	{
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchUp+= On_TouchUp;
		EasyTouch.On_TouchDown += On_TouchDown;
	}
	
	void OnDisable()
	{
		// Releases any held touch so the textures and the sound factor are reset while the
		// component is disabled.
		OnTouchUp();
		
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_TouchDown -= On_TouchDown;
		
		if(Application.isPlaying){
			EasyTouch.RemoveReservedArea(dragRect);
			EasyTouch.RemoveReservedArea(BgRect);
		}
	}
	
	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchUp -= On_TouchUp;
		EasyTouch.On_TouchDown -= On_TouchDown;
		
		if(Application.isPlaying)
			EasyTouch.RemoveReservedArea(dragRect);
	}
	
	private void On_TouchStart(Gesture gesture)
	{	
		
		// Touches that start outside the background are ignored even when the pad is enabled.
		if( gesture.IsInRect(BgRect,true)){
			
			if((enable==false) ||   (isActivated==false))
				return;
			
			
			FingerIndex =gesture.fingerIndex;
			
			isDraged = true;
			isMoveing = true;
			
		}
	}
	
	private void On_TouchDown(Gesture gesture)
	{
		if((enable==false) || (isActivated==false))
			return;
		
		if(gesture.fingerIndex == FingerIndex){
			
			
		}
	}
	
	private void On_TouchUp(Gesture gesture)
	{
		// Only the finger that started the touch can end it.
		if( isActivated && (gesture.fingerIndex == FingerIndex))
			OnTouchUp();
	}
	
	private void OnTouchUp(){
		FingerIndex = -1;

		isDraged = false;
		dragRect.x = centerPoint.x - dragRect.width/2;
		dragRect.y = centerPoint.y - dragRect.height/2;

		SoundController.Instance.ExcavatorOnFirePitchFactorTemp = 0f;
		
		isMoveing = false;
		
		CurrentBGTexture=BGTextureNoLightOn;
	}
	
	void OnGUI()
	{
		if(enable)
		{
			GUI.depth = guiDepth;
			
			if(showDebugArea && Application.isEditor)
			{
				GUI.Box(dragRect,string.Empty);
				GUI.Box(BgRect,string.Empty);
			}		
			
			if(isActivated){
				
				if(Application.isPlaying)
				{
					EasyTouch.RemoveReservedArea(dragRect);
					EasyTouch.RemoveReservedArea(BgRect);
					
					EasyTouch.AddReservedArea(dragRect);
					EasyTouch.AddReservedArea(BgRect);
				}
				
			}else {
				
				if(Application.isPlaying)
				{
					EasyTouch.RemoveReservedArea(dragRect);
					EasyTouch.RemoveReservedArea(BgRect);
				}
			}
			
			if( CurrentBGTexture)
				GUI.DrawTexture(BgRect,CurrentBGTexture);

			if(BGTextureHand)
				GUI.DrawTexture(dragRect,BGTextureHand);
		}
	}
	
	/// <summary>
	/// Returns a scale factor for v: 1 while its length is within zoneRadius * dpi, otherwise that
	/// radius divided by the length. With dpi 96 and radius 0.2 the limit is 19.2 pixels, so a
	/// length of 38.4 gives 0.5; lengths below 0.1 count as 0.1.
	/// </summary>
	private float ComputeDeadZone(Vector2 v)
	{
		float ratio = 1.0f;
		float magnitude = Mathf.Max(v.magnitude, 0.1f);
		
		if (magnitude > zoneRadius * dpi)
		ratio = (zoneRadius * dpi) / magnitude;
		
		return ratio;
	}
}
