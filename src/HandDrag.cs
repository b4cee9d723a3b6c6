/*
 * Draws a vertical lever: a background texture with a handle that one finger drags up or down. The
 * lever sends a signed value to the parent's UIInputController through SendMessage, using
 * callMethods as the method name. Awake reads the texture aspect ratios and calls SetRect, which
 * turns the inch settings into pixel rects and the handle's travel limits, and Update keeps the
 * touch rect centred on the handle. EasyTouch events drive the drag, LateUpdate springs a released
 * handle back to rest, and OnGUI reserves the touch areas and draws both textures.
 */
using UnityEngine;
//现在这个是竖直拖动的控件无转轴
public class HandDrag : MonoBehaviour {
	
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

	//归位tag变量
	public bool isLeftBegin = true;//从左站立，因为右手习惯
	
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

	private Rect bgDragRect; //拖拽区域
	public Rect padelRect;		//拖动控件的区域
	
	public bool isDraged;
	
	private bool isCanMove;
	
	private float startY;
	private float minHeight;
	private float maxHeight;
	
	public UIInputController inputController;
	
	public string callMethods = string.Empty;
	
	public float VariableSpeedValue = 30.0f;
	
	private Vector2 touchPosition;
	
	private float moveSpeed;
	
	private float alltime = 0.3f;
	
	public	void setEnable(bool b){
		enable = b;
	}

	void Awake(){
		// Width-to-height ratios of the textures; Awake needs normalTexture and bgTexture_normal
		// assigned, and SetRect uses these ratios to keep each drawn rect in its texture's
		// proportions.
		scaleDrag = (float)normalTexture.width/(float)normalTexture.height;
		scaleBg = (float)bgTexture_normal.width/(float)bgTexture_normal.height;
		// Messages go to a UIInputController on the parent object, so the parent must carry one.
		inputController = transform.parent.GetComponent<UIInputController>();
		CurrentTexture = normalTexture;
		bgTexture = bgTexture_normal;

		VariableSpeedValue = 30.0f;
		
			SetRect();
		
	}

	/**
	 *x y 控件中心到屏幕边缘的距离（英寸），w 控件宽度（英寸）
	 */
	public	void SetRect(float x, float y, float w){
		pointx = x;
		pointy = y;
		width = w;
		
		SetRect();
	}
	
	/**
	 *根据 pointx pointy width 计算各个部分的rect
	 */
	private void SetRect(){
		
		// Inches become pixels: width 1 inch at 160 dpi gives a 160-pixel-wide background, and
		// with scaleBg 2 it is 80 pixels high. GUI rects count y from the top, so pointy is
		// measured up from the bottom edge; with isLeftBegin, pointx is measured from the right
		// edge.
		bgRect.width = width * MathTools.dpi;
		bgRect.height = bgRect.width/scaleBg;

		if(isLeftBegin){
			bgRect.x = Screen.width - pointx * MathTools.dpi - bgRect.width/2;
		}else{
			bgRect.x = pointx * MathTools.dpi - bgRect.width/2;
		}

		bgRect.y = Screen.height - pointy * MathTools.dpi - bgRect.height/2;
		// On big screens both the size and the edge offsets are doubled.
		if (MathTools.IsBigScreen()) {
			bgRect.width = width * MathTools.dpi * 2;
			bgRect.height = bgRect.width/scaleBg;
			if(isLeftBegin){
				bgRect.x = Screen.width - pointx * MathTools.dpi*2 - bgRect.width/2;
			}else{
				bgRect.x = pointx * MathTools.dpi*2 - bgRect.width/2;
			}
			bgRect.y = Screen.height - pointy * MathTools.dpi*2 - bgRect.height/2;
		}


		// A wider area, centred on the background, that also captures a touch.
		bgDragRect.width = bgRect.width * 1.7f;
		bgDragRect.height = bgRect.height * 1.3f;
		bgDragRect.x = bgRect.x + bgRect.width/2 - bgDragRect.width/2;
		bgDragRect.y = bgRect.y + bgRect.height/2 - bgDragRect.height/2;

		padelRect.width = bgRect.width * 1.3f;
		padelRect.height = padelRect.width / scaleDrag;

		padelRect.x = bgRect.x + bgRect.width/2 - padelRect.width/2;
		// Puts the handle's centre on the background's top edge, and this y becomes the top limit
		// minHeight. maxHeight puts the centre on the bottom edge, and startY is their midpoint.
		// Example: bg.y 100, height 80 and a 40-pixel handle give min 80, max 160 and start 120.
		padelRect.y = bgRect.y - padelRect.height/2;
		
		
		SetDragRect();
		
		minHeight = padelRect.y;
		maxHeight = bgRect.y + bgRect.height - padelRect.height * 0.5f;
		
		startY = (minHeight + maxHeight)/2;
		
		padelRect.y = startY;
		
	}

	void Update(){
		SetDragRect();
	}

	/// <summary>
	/// The touch rect is 1.5 times the handle and shares its centre; Update reruns this every frame
	/// so the rect follows the moving handle.
	/// </summary>
	private void SetDragRect(){
		dragRect.width = padelRect.width * 1.5f;
		dragRect.height = padelRect.height * 1.5f;
		dragRect.x = padelRect.x + padelRect.width/2 - dragRect.width/2;
		dragRect.y = padelRect.y + padelRect.height/2 - dragRect.height/2;
	}

	void OnEnable() {
		// Subscribe 3 events
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDisable() {
		// Releasing here sends 0 and clears the drag, so a finger held while the object is
		// disabled is let go.
		TouchUp();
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
				EasyTouch.RemoveReservedArea(bgDragRect);
		}
	}
	
	void On_TouchStart(Gesture gesture){
		// A touch on the handle grabs it, and later moves of this finger move the handle.
		if(gesture.IsInRect(dragRect, true) && enable && isActivated){
			FingerIndex = gesture.fingerIndex;
			CurrentTexture = dragTexture;
			bgTexture = bgTexture_Drag;
			isDraged = true;
			isCanMove = true;
			touchPosition = gesture.position;
		}


		// A touch in the wider area only claims the finger and sets isDraged, without isCanMove.
		// The handle then stays where it is, and LateUpdate does not pull it back until the finger
		// lifts.
		if(gesture.IsInRect(bgDragRect, true) && enable && isActivated){
			FingerIndex = gesture.fingerIndex;
			isDraged = true;
		}
	}
	
	void On_TouchDown(Gesture gesture){
		if(isCanMove){
			if(enable && isActivated&& gesture.fingerIndex == FingerIndex){
				// Upward finger travel since the touch began, in bottom-up screen units. The
				// handle is placed that far above startY in top-down GUI units and clamped to
				// minHeight and maxHeight.
				float y = gesture.position.y - touchPosition.y;
				
				if(y >= startY - minHeight){
					padelRect.y = minHeight;
				}else if(y <= startY - maxHeight){
					padelRect.y = maxHeight;
				}else{
					padelRect.y = startY - y;
				}

				float value = 0;
				// Maps the handle to -1 at the top, 0 at rest and +1 at the bottom, then sends the
				// value negated. Example: with min 80, max 160 and start 120, a finger moved up 20
				// gives y 100 and value -0.5, so 0.5 is sent, or about 0.167 when
				// ToothTrigger.isTrigger divides by 3.
				value = (padelRect.y - startY)/((maxHeight - minHeight)/2);
				
				if(ToothTrigger.isTrigger){
					inputController.SendMessage(callMethods, -(value / 3));
				}else
					inputController.SendMessage(callMethods, -(value));
			}
		}
	}
	
	void On_TouchUp(Gesture gesture){
		if(isActivated && gesture.fingerIndex == FingerIndex){
			TouchUp();
		}
	}

	void TouchUp(){
		FingerIndex = -1;
		isDraged = false;
		isCanMove = false;
		CurrentTexture = normalTexture;
		bgTexture      = bgTexture_normal;

		// Sends 0 at once; LateUpdate then slides the handle back and keeps sending its value.
		inputController.SendMessage(callMethods, 0f);
	}
	
	void LateUpdate () {
		if(!enable){
			return;
		}
		
		if(isDraged){
			return;
		}
		if(padelRect.y == startY){
			return;
		}

		float currentY;
		float offset = 0;

		currentY = padelRect.y;

		offset = Time.deltaTime;
		
		// Step per frame chosen so that the half travel takes alltime, 0.3 seconds. Example: a
		// half travel of 40 at 0.016 seconds per frame moves about 2.1 pixels a frame.
		moveSpeed = Mathf.Abs(maxHeight - startY) * offset/alltime;

		if(currentY > startY){
			// When the next step would pass startY, the handle snaps to it, which lets the
			// equality check above skip later frames; the sound's HandUpDownVolume is also set to
			// 0.
			if(currentY - moveSpeed <= startY){
				padelRect.y = startY;
				SoundController.Instance.HandUpDownVolume = 0;
			}else{
				padelRect.y -= moveSpeed;
			}
		}else if(currentY < startY){
			if(currentY + moveSpeed >= startY){
				padelRect.y = startY;
				SoundController.Instance.HandUpDownVolume = 0;
			}else{
				padelRect.y += moveSpeed;
			}
		}
		
		// Same mapping as On_TouchDown; the frame that lands on startY sends 0.
		float value = 0;
		value = (padelRect.y - startY)/((maxHeight - minHeight)/2);
		
		if(ToothTrigger.isTrigger){
			inputController.SendMessage(callMethods, -(value / 3));
		}else
			inputController.SendMessage(callMethods, -(value));
	}
	
	void OnGUI () {
		if(enable){
			GUI.depth = guiDepth;
			if(showDebugArea && Application.isEditor){
				GUI.Box(dragRect, string.Empty);
				GUI.Box(bgDragRect, string.Empty);
			}
			if(isActivated){
				if(Application.isPlaying){
					// The rects are registered again on every GUI event while activated, so
					// EasyTouch reserves them where they are now; when not activated they are
					// removed.
					EasyTouch.RemoveReservedArea(dragRect);
					EasyTouch.AddReservedArea(dragRect);
					EasyTouch.RemoveReservedArea(bgDragRect);
					EasyTouch.AddReservedArea(bgDragRect);
				}
			}else{
				if(Application.isPlaying){
					EasyTouch.RemoveReservedArea(dragRect);
					EasyTouch.RemoveReservedArea(bgDragRect);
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
