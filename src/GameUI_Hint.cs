/*
 * Shows a hint picture over the shared background and, when it is closed, opens the task board
 * with the controls hidden. ShowTween sets the Hint state and plays the tweens. Init must run
 * before the close button responds, because that is where its click handler is registered.
 */
using UnityEngine;

public class GameUI_Hint : MonoSingleton<GameUI_Hint> {
    
    public GameObject m_hintMgr;
	public GameObject m_hintPicture;
	public GameObject m_closeBtn;
	
	public void InitEN()
	{
        
	}
	
	public void ShowTween()
	{
		NGUI_GameState.m_gameState = NGUI_EGameState.Hint;
		
		Show();
		
		MonoSingleton<GameUI>.instance.m_background.SetActive(true);
		MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(true);
		m_hintPicture.GetComponent<UIPlayTween>().Play(true);
	}
	
	public void Show()
	{
		m_hintMgr.SetActive(true);
	}
	
	public void Hide()
	{
		m_hintMgr.SetActive(false);
	}
	
	public void Init()
	{
		UIEventListener.Get(m_closeBtn).onClick = CloseBtnClick;
	}
	
	
	public void CloseBtnClick(GameObject obj)
	{
		Hide();
		
		// The background is switched off here rather than faded out, and the state is left as
		// Hint.
		MonoSingleton<GameUI>.instance.m_background.SetActive(false);
        
		MonoSingleton<GameUI_TaskBoard>.instance.ShowTaskBoard();
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
        
        
	}

	void Awake()
    {
        base.Awake();
    }
	void Start () {
        base.Start();
    }
	
	void Update () {
	}
}
