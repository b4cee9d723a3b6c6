/*
 * Turns a rectangular touch pad into a five-way direction switch. A finger pressed inside dragRect
 * is tracked, and its position is sorted into a 3-by-3 grid whose cells set moveHandState to
 * centre, up, down, left or right. SetRect builds the rects from inch values, and On_TouchStart
 * claims a finger. On_TouchDown samples that finger every few events and passes its position to
 * DirectionDetermine, while release or disabling returns the state to centre. OnGUI reserves the
 * pad with EasyTouch and draws CurrentTexture over it.
 */
using UnityEngine;
public class MoveHand : MonoBehaviour {
	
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
	
	private Texture2D CurrentTexture;	//使用的Texture
	public Texture2D upTexture;	//使用的Texture
	public Texture2D downTexture;	//使用的Texture
	public Texture2D leftTexture;	//使用的Texture
	public Texture2D rightTexture;	//使用的Texture
	public Texture2D centerTexture;
	
	public Rect dragRect;		//可拖动的控件rect
	private Rect bgRect;		//bg
	
	public bool isDraged;
	
	public UIInputController inputController;
	
	public string callMethods = string.Empty;
	
	/// <summary>
	/// Cleared on release; ChangeHand returns at once while it is set.
	/// </summary>
	private bool isChanged;	//去除重复发送信息
	private float timeToAddInput = 0.5f;
	
	private Vector2 centerPoint;
	private Rect centerRect;
	
	private enum MoveHandState{
		Center,
		Up,
		Down,
		Left,
		Right
	}
	
	private MoveHandState moveHandState;
	
	private Vector2 pointCache;
	
	private enum ChangeState{
		Up,
		Down,
		Left,
		Right,
	}
	
	/// <summary>
	/// Fallback for when Screen.dpi reports 0; Awake overwrites it.
	/// </summary>
	private float dpi = 96;
	private int fpsNum;
	/// <summary>
	/// The direction is checked once every this many touch-down events of the tracked finger.
	/// </summary>
	private int fpsTemp = 3;
	private Vector2 pointTemp;
	
	public	void setEnable(bool b){
		enable = b;
	}
	
	void Awake(){
		// Screen.dpi is 0 where the platform cannot report it; 96 keeps the rects non-zero.
		dpi = Screen.dpi;
		if(dpi == 0){
			dpi = 96;
		}
		inputController = transform.parent.GetComponent<UIInputController>();
		CurrentTexture = centerTexture;

			SetRect();

	}
	
	public	void SetRect(float x, float y, float w, float h){
		pointx = x;
		pointy = y;
		width = w;
		height = h;
		
		SetRect();
	}

	public	void SetRect(){

		// Inches become pixels. y is flipped because GUI rects start at the top while pointy
		// counts from the bottom, and big screens double both size and offsets.
		bgRect.width = width * dpi;
		bgRect.height = height * dpi;
		
		bgRect.x = pointx * dpi - bgRect.width/2;
		
		bgRect.y = Screen.height - pointy * dpi - bgRect.height/2;

		if(MathTools.IsBigScreen()){
			bgRect.width = width * dpi * 2;
			bgRect.height = height * dpi * 2;

			bgRect.x = pointx * dpi * 2 - bgRect.width/2;
			
			bgRect.y = Screen.height - pointy * dpi * 2 - bgRect.height/2;
		}
		
		// The touch pad is the background enlarged by 1.2 and kept on the same centre.
		dragRect.width = bgRect.width * 1.2f;
		dragRect.height = bgRect.height * 1.2f;
		
		dragRect.x = bgRect.x + (bgRect.width - dragRect.width) * 0.5f;
		dragRect.y = bgRect.y + (bgRect.height - dragRect.height) * 0.5f;

		centerPoint.x = dragRect.x + dragRect.width * 0.5f;
		centerPoint.y = dragRect.y + dragRect.height * 0.5f;

		// The centre cell is a third of the pad each way, which splits the pad into a 3-by-3 grid.
		// Example: a 300-pixel pad at x 100 has its centre cell from 200 to 300.
		float centerWidth = dragRect.width/3;
		float centerHeight = dragRect.height/3;

		centerRect.width = centerWidth;
		centerRect.height = centerHeight;

		centerRect.x = centerPoint.x - centerRect.width/2;
		centerRect.y = centerPoint.y - centerRect.height/2;
	}
	
	void OnEnable() {
		// Subscribe 3 events
		EasyTouch.On_TouchStart += On_TouchStart;
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDestroy() {
		UnsubscribeEvent();
	}
	
	void OnDisable() {
		// Treats disabling as a release, so the state returns to centre and the finger is freed.
		OnTouchUp();
		UnsubscribeEvent() ;
	}
	
	void UnsubscribeEvent() {
		// Unsubscribe
		EasyTouch.On_TouchStart -= On_TouchStart;
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
		
		// Release children reserved areas
		if (Application.isPlaying) {
			EasyTouch.RemoveReservedArea(dragRect);
		}
	}
	
	void On_TouchStart(Gesture gesture){
		if(gesture.IsInRect(dragRect, true) && enable && isActivated){
			// pointCache keeps where the finger went down.
			FingerIndex = gesture.fingerIndex;
			pointCache = gesture.position;
			isDraged = true;
			pointTemp = Vector2.zero;
		}
	}
	
	void On_TouchDown(Gesture gesture){
		
		if(enable && isActivated&& gesture.fingerIndex == FingerIndex){

			// fpsNum is not reset on touch start or release, so the first check of a new touch can
			// come after fewer than three events.
			fpsNum++;
			pointTemp += gesture.position;
			// With fpsTemp 3, every third event calls DirectionDetermine with the finger's current
			// position, and then the counter restarts.
			if(fpsNum >= fpsTemp){
				pointTemp /= fpsNum;
				DirectionDetermine(gesture.position);
				fpsNum = 0;
			}
		}
	}
	
	void On_TouchUp(Gesture gesture){
		
		if(isActivated && gesture.fingerIndex == FingerIndex){
			OnTouchUp();
		}
	}
	
	/// <summary>
	/// Shared by finger release and OnDisable: frees the finger and sets the state back to centre.
	/// </summary>
	void OnTouchUp(){
		FingerIndex = -1;
		isDraged = false;
		
		isChanged = false;
		pointTemp = Vector2.zero;
		ChangeStateByState(MoveHandState.Center);
	}
	
	void OnGUI () {
		if(enable){
			GUI.depth = guiDepth;
			if(showDebugArea && Application.isEditor){
				GUI.Box(dragRect, string.Empty);
			}
			if(isActivated){
				if(Application.isPlaying){
					EasyTouch.RemoveReservedArea(dragRect);
					EasyTouch.AddReservedArea(dragRect);
				}
			}else{
				if(Application.isPlaying){
					EasyTouch.RemoveReservedArea(dragRect);
				}
			}
			
			if(CurrentTexture){
				GUI.DrawTexture(dragRect, CurrentTexture);
			}
		}
	}
	
	private void DirectionDetermine(Vector2 point){
		// Touch positions count y from the bottom, and flipping them matches the top-down GUI
		// rects, so a larger y lies lower on screen and selects Down. In the middle column, a
		// point above, below or inside the centre cell picks Up, Down or Center.
		point.y = Screen.height - point.y;
		if(point.x > centerPoint.x - centerRect.width/2 && point.x < centerPoint.x + centerRect.width/2){
			if(point.y > centerPoint.y + centerRect.height/2){
				ChangeStateByState(MoveHandState.Down);
			}else if(point.y < centerPoint.y - centerRect.height/2){
				ChangeStateByState(MoveHandState.Up);
			}else{
				ChangeStateByState(MoveHandState.Center);
			}
		}else if(point.x > centerPoint.x + centerRect.width/2){
			if(point.y > centerPoint.y + centerRect.height/2){
				
			}else if(point.y < centerPoint.y - centerRect.height/2){
				
			}else{
				ChangeStateByState(MoveHandState.Right);
			}
		}else if(point.x < centerPoint.x - centerRect.width/2){
			if(point.y > centerPoint.y + centerRect.height/2){
				
			}else if(point.y < centerPoint.y - centerRect.height/2){
				
			}else{
				ChangeStateByState(MoveHandState.Left);
			}
		}
	}
	
	/// <summary>
	/// Each case copies its argument, so the call sets moveHandState to handState and then runs
	/// ChangeTexture.
	/// </summary>
	private void ChangeStateByState(MoveHandState handState){
		switch (handState) {
		case MoveHandState.Down:
			moveHandState = MoveHandState.Down;
			break;
		case MoveHandState.Left:
			moveHandState = MoveHandState.Left;
			break;
		case MoveHandState.Right:
			moveHandState = MoveHandState.Right;
			break;
		case MoveHandState.Up:
			moveHandState = MoveHandState.Up;
			break;
		case MoveHandState.Center:
			moveHandState = MoveHandState.Center;
			break;
		}
		ChangeTexture();
	}
	
	private void GesturesDetermine(Vector2 point){
		Vector2 dPoint = point - pointCache;
		
		if(Mathf.Abs(dPoint.y) > Mathf.Abs(dPoint.x)){	//上下改变  
			if(dPoint.y < 0){	//下改变
				ChangeHand(ChangeState.Down);
			}else if(dPoint.y > 0){	//上改变
				ChangeHand(ChangeState.Up);
			}
		}else if(Mathf.Abs(dPoint.y) < Mathf.Abs(dPoint.x)){	//左右改变
			if(dPoint.x < 0){	//左改变
				ChangeHand(ChangeState.Left);
			}else if(dPoint.x > 0){	//右改变
				ChangeHand(ChangeState.Right);
			}
		}
		
	}
	
	private void TouchDetermine(Vector2 point){
		if(Mathf.Abs(point.y) > Mathf.Abs(point.x)){	//上下改变  
			if(point.y < 0){	//下改变
				if(moveHandState == MoveHandState.Up || moveHandState == MoveHandState.Center){
					ChangeHand(ChangeState.Down);
				}
			}else if(point.y > 0){	//上改变
				if(moveHandState == MoveHandState.Down || moveHandState == MoveHandState.Center){
					ChangeHand(ChangeState.Up);
				}
			}
		}else if(Mathf.Abs(point.y) < Mathf.Abs(point.x)){	//左右改变
			if(point.x < 0){	//左改变
				if(moveHandState == MoveHandState.Right || moveHandState == MoveHandState.Center){
					ChangeHand(ChangeState.Left);
				}

			}else if(point.x > 0){	//右改变
				if(moveHandState == MoveHandState.Left || moveHandState == MoveHandState.Center){
					ChangeHand(ChangeState.Right);
				}
			}
		}
	}
	
	private void ChangeHand(ChangeState changeState){
		if(isChanged){
			return;
		}
		
		switch (changeState) {
		case ChangeState.Up:
			if(moveHandState == MoveHandState.Center){
				moveHandState = MoveHandState.Up;
			}else if(moveHandState == MoveHandState.Down){
				moveHandState = MoveHandState.Center;
			}
			break;
		case ChangeState.Down:
			if(moveHandState == MoveHandState.Center){
				moveHandState = MoveHandState.Down;
			}else if(moveHandState == MoveHandState.Up){
				moveHandState = MoveHandState.Center;
			}
			break;
		case ChangeState.Left:
			if(moveHandState == MoveHandState.Center){
				moveHandState = MoveHandState.Left;
			}else if(moveHandState == MoveHandState.Right){
				moveHandState = MoveHandState.Center;
			}
			break;
		case ChangeState.Right:
			if(moveHandState == MoveHandState.Center){
				moveHandState = MoveHandState.Right;
			}else if(moveHandState == MoveHandState.Left){
				moveHandState = MoveHandState.Center;
			}
			break;
		default:
			break;
		}
		ChangeTexture();
	}
	
	private void ChangeTexture(){
	}

	/**
	 *将位置重置
	 */
	public	void Reset(){
		SetRect();
	}
}
