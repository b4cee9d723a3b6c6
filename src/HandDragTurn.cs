/*
 * Draws a horizontal lever whose handle follows one finger left and right and sends a value from
 * -1 to +1 to the parent's UIInputController via SendMessage with callMethods. Awake picks a dpi,
 * reads the texture aspect ratios and calls SetRect, which sizes the rects from inches and sets
 * the handle's travel. EasyTouch events move the handle, LateUpdate slides it back to the middle
 * once released, and OnGUI reserves the touch rect and draws the textures.
 */
using UnityEngine;
//现在这个是横向拖动的控件无转轴
public class HandDragTurn : MonoBehaviour {
	
	public  bool enable = true;
	public  bool showDebugArea = true;
	public  bool isActivated = true;
	
	public  bool resetFingerExit;
	
	public  int FingerIndex =-1;

	public bool autoMatic = true;
	
	public int guiDepth;
	
	public float pointx;
	public float pointy;
	
	public float width;
	public float height;
	
	private float dpi;
	
	private float scaleDrag = 1;
	private float scaleBg = 1;
	
	
	public Texture2D normalTexture;	//使用的Texture
	public Texture2D dragTexture;	//使用的Texture
	private Texture2D CurrentTexture;	//使用的Texture
	private Texture2D bgTexture;	//bg
	public Texture2D bgTexture_normal;	//使用的Texture
	public Texture2D bgTexture_Drag;	//使用的Texture
	
	public Rect dragRect;		//可拖动的控件rect
	private Rect bgRect;		//bg
	
	public Rect padelRect;		//拖动控件的区域
	
	public bool isDraged;
	
	private float startX;
	private float minWidth;
	private float maxWidth;
	
	public UIInputController inputController;
	
	public string callMethods = string.Empty;
	
	public float VariableSpeedValue = 30.0f;
	
	private float moveSpeed;
	
	private float alltime = 0.3f;
	
	public	void setEnable(bool b){
		enable = b;
	}

	void Awake(){
		dpi = Screen.dpi;
		// Screen.dpi is 0 when the platform cannot report it; 96 is used then so the sizes stay
		// non-zero.
		if(dpi == 0){
			dpi = 96;
		}
		inputController = transform.parent.GetComponent<UIInputController>();
		CurrentTexture = normalTexture;
		bgTexture = bgTexture_normal;
		// Needs normalTexture and bgTexture_normal assigned; these ratios keep the drawn rects in
		// the textures' proportions.
		scaleDrag = (float)normalTexture.width/(float)normalTexture.height;
		scaleBg = (float)bgTexture_normal.width/(float)bgTexture_normal.height;
		Debug.Log("scaleBg = " + scaleBg);
		VariableSpeedValue = 30.0f;

			SetRect();

	}
	
	/**
	 *x y 控件中心到屏幕左边和下边的距离（英寸），w h 控件宽度和高度（英寸）
	 */
	public	void SetRect(float x, float y, float w, float h){
		pointx = x;
		pointy = y;
		width = w;
		height = h;
		
		SetRect();
	}
	
	/**
	 *根据 pointx pointy width 计算各个部分的rect
	 */
	private void SetRect(){
		
		// Inch values become pixels. y is flipped because GUI rects count from the top while
		// pointy is measured from the bottom edge, and big screens double both size and offsets.
		bgRect.width = width * dpi;
		bgRect.height = bgRect.width/scaleBg;

		
		bgRect.x = pointx * dpi - bgRect.width/2;
		
		bgRect.y = Screen.height - pointy * dpi - bgRect.height/2;

		if(MathTools.IsBigScreen()){
			bgRect.width = width * dpi * 2;
			bgRect.height = bgRect.width/scaleBg;

			
			bgRect.x = pointx * dpi * 2 - bgRect.width/2;
			
			bgRect.y = Screen.height - pointy * dpi * 2 - bgRect.height/2;
		}
		
		
		// The touch area is 1.2 times the background's width and 1.6 times its height, sharing its
		// centre.
		dragRect.width = bgRect.width * 1.2f;
		dragRect.height = bgRect.height * 1.6f;

		dragRect.x = bgRect.x + (bgRect.width - dragRect.width) * 0.5f;
		dragRect.y = bgRect.y + (bgRect.height - dragRect.height) * 0.5f;
		
		padelRect.height = bgRect.height * 1.2f;
		// The handle is 1.2 times the background's height, and its width comes from the handle
		// texture's aspect ratio.
		padelRect.width = padelRect.height * scaleDrag;
		
		Debug.Log("padelRect.height = " + padelRect.height + "   padelRect.width = " + padelRect.width + "   scaleDrag = " + scaleDrag);
		padelRect.x = bgRect.x + (bgRect.width - padelRect.width)/2;
		padelRect.y = bgRect.y + (bgRect.height - padelRect.height) * 0.5f;
		
		// The travel limits put the handle's centre on the background's left or right edge.
		// Example: bg.x 100, width 200 and a 40-pixel handle give minWidth 80, maxWidth 280 and
		// startX 180.
		minWidth = bgRect.x - padelRect.width * 0.5f;
		maxWidth = bgRect.x + bgRect.width - padelRect.width * 0.5f;
		
		startX = (minWidth + maxWidth)/2;
		
		padelRect.x = startX;
		
	}
	
	void OnEnable() {
		// Subscribe 3 events
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	/// <summary>
	/// A finger held when the lever is disabled is let go, so the handle springs back once enabled.
	/// </summary>
	void OnDisable() {
		FingerIndex = -1;
		isDraged = false;
		CurrentTexture = normalTexture;
		bgTexture = bgTexture_normal;
		UnsubscribeEvent() ;
	}
	
	void OnDestroy() {
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent() {
		// Unsubscribe
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		
		// Release children reserved areas
		if (Application.isPlaying) {
				EasyTouch.RemoveReservedArea(padelRect);
				EasyTouch.RemoveReservedArea(dragRect);
		}
	}
	
	void On_TouchStart(Gesture gesture){

		if(gesture.IsInRect(dragRect, true) && enable && isActivated){
			FingerIndex = gesture.fingerIndex;
			CurrentTexture = dragTexture;
			bgTexture = bgTexture_Drag;
			isDraged = true;
		}
	}
	
	void On_TouchDown(Gesture gesture){
		
		
		if(enable && isActivated&& gesture.fingerIndex == FingerIndex){
			// Uses the absolute finger x rather than an offset from the touch start, so the handle
			// centres under the finger; screen x and GUI x share an axis, so no flip is needed.
			float x = gesture.position.x;
			
			// Each snap triggers where the handle, centred on the finger, would pass its end:
			// within half a handle width of minWidth, or past maxWidth by half a width.
			if(x < minWidth + padelRect.width/2){
				padelRect.x = minWidth;
			}else if(x >= maxWidth + padelRect.width/2){
				padelRect.x = maxWidth;
			}else{
				padelRect.x = x - padelRect.width/2;
			}
			
			float value = 0;
			// With the numbers above, a finger at 250 gives x 230 and value 50/100 = 0.5; a finger
			// at 90 snaps to minWidth and sends -1.
			value = (padelRect.x - startX)/((maxWidth - minWidth)/2);
			inputController.SendMessage(callMethods, value);

		}
	}
	
	void On_TouchUp(Gesture gesture){

		// Release only clears the drag and sends no value, so LateUpdate's return slide carries
		// the output back to 0.
		if(isActivated && gesture.fingerIndex == FingerIndex){
			FingerIndex = -1;
			isDraged = false;
			
			CurrentTexture = normalTexture;
			bgTexture = bgTexture_normal;
		}
	}
	
	void LateUpdate () {
		if(!enable){
			return;
		}
		
		if(isDraged){
			return;
		}
		
		if(padelRect.x == startX){
			return;
		}
		
		float currentX;
		float offset = 0;

		currentX = padelRect.x;
		
		offset = Time.deltaTime;
		
		// Step chosen so that the half travel takes alltime, 0.3 seconds, at any frame rate.
		moveSpeed = Mathf.Abs(maxWidth - startX) * offset/alltime;
		
		if(currentX > startX){
			// A step that would overshoot snaps to startX, so the equality check above skips later
			// frames after the last send.
			if(currentX - moveSpeed <= startX){
				padelRect.x = startX;
			}else{
				padelRect.x -= moveSpeed;
			}
		}else if(currentX < startX){
			if(currentX + moveSpeed >= startX){
				padelRect.x = startX;
			}else{
				padelRect.x += moveSpeed;
			}
		}
		
		float value = 0;
		value = (padelRect.x - startX)/((maxWidth - minWidth)/2);
		// Sent on every frame of the slide; the frame that lands on startX sends 0.
		inputController.SendMessage(callMethods, value);
	}
	
	void OnGUI () {
		if(enable){
			GUI.depth = guiDepth;
			if(showDebugArea && Application.isEditor){
				GUI.Box(dragRect, string.Empty);
				GUI.Box(padelRect, string.Empty);
			}
			if(isActivated){
				if(Application.isPlaying){
					// The rect is registered again on each GUI event while activated, so EasyTouch
					// keeps reserving it; it is removed when not activated.
					EasyTouch.RemoveReservedArea(dragRect);
					EasyTouch.AddReservedArea(dragRect);
				}
			}else{
				if(Application.isPlaying){
					EasyTouch.RemoveReservedArea(dragRect);
				}
			}
			
			if(bgTexture){
				GUI.DrawTexture(bgRect, bgTexture);
			}
			
			if(CurrentTexture){
				GUI.DrawTexture(padelRect, CurrentTexture);
			}
		}
	}

	/**
	 *将位置重置
	 */
	public	void Reset(){
		SetRect();
	}
}
