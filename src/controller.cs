/*
 * Draws on-screen buttons that set the Animator integer "action", and remembers the last non-jump
 * action so EndJump can restore it.
 */
using UnityEngine;

public class controller : MonoBehaviour {

   protected Animator animator;

   public float DirectionDampTime = 0.25f;
   public int button_w = 100;
    public int button_h = 150;
    public int cur_state = 1;
    public int pre_state = 1;
	public int width;
	public int height;
    private GUIStyle labelStyle;
	// Use this for initialization
	void Start () {
		
		float tmp_w = 0f;
		
		width = Screen.width;
		height = Screen.height;
		
		// Each button takes a quarter of the screen width and a sixth of its height, so 1920x1080
		// gives 480 by 180.
		tmp_w = width;
		tmp_w /= 4f;
		button_w = (int)tmp_w;
		
		tmp_w = height;
		tmp_w /= 6;
		button_h = (int)tmp_w;
		
		LorveRo.GUILog.instance.Log("BW="+button_w);
		animator = GetComponent<Animator>();
        labelStyle = new GUIStyle();
        labelStyle.normal.textColor = new Color(1f, 1f, 1f);
        labelStyle.fontSize = 20;
        pre_state = 1;
	}

    /// <summary>
    /// Sets "action" back to pre_state, the action saved before the last button press.
    /// </summary>
    void EndJump()
    {
        animator.SetInteger("action", pre_state);
    }

   void OnGUI()
   {
		if (!animator)
			return;
		// -1 means no button was pressed in this pass.
		int c_state = -1;
		int _st = animator.GetInteger("action");
		Debug.Log("key="+_st);

		// The layout is four columns over the bottom two rows, with 10 pixels of gap per button.
		// Because this is an else-if chain, buttons after a clicked one are not drawn in that
		// pass, and at most one action is taken.
		if(GUI.Button(new Rect ( 0 ,height - button_h*2, button_w - 10, button_h- 10), "forward"))
		{
            c_state = 1;
		}
		else if(GUI.Button(new Rect (0, height - button_h ,button_w-10, button_h- 10 ),"back"))
		{
			c_state = 2;
		}
		else if(GUI.Button(new Rect (button_w, height-button_h*2 ,button_w-10, button_h- 10 ),"left"))
		{
            c_state = 4;
		}
		else if(GUI.Button(new Rect(button_w*2, height-button_h*2 ,button_w-10, button_h- 10 ),"right"))
		{
			c_state = 5;
		}
		else if( GUI.Button(new Rect(button_w , height - button_h ,button_w-10, button_h- 10),"turn left"))
		{
			c_state = 6;
		}
		else if(GUI.Button(new Rect(button_w *2, height-button_h,button_w-10, button_h- 10),"turn right"))
		{
			c_state = 7;
		}
		else if(GUI.Button(new Rect(button_w *3, height-button_h*2, button_w-10, button_h- 10 ), "jump"))
		{
			c_state = 3;
		}
        else if(GUI.Button(new Rect(button_w * 3, height - button_h, button_w - 10, button_h - 10), "dead"))
        {
            c_state = 8;
        }
		if( c_state != -1)
		{
			// Jump (3) is never stored as the previous action, so EndJump returns to whatever ran
			// before the jump. An idle 0 is mapped to forward (1).
			if(_st != 3)
			{
                pre_state = _st;
            }
            if(pre_state == 0) { pre_state = 1;}
            cur_state = c_state;
			
			animator.SetInteger("action",cur_state);
		}
    }

    // Update is called once per frame
    void Update () {
    }
}
