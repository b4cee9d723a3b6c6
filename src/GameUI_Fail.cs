/*
 * Shows and dismisses the level-failed screen and sends its two buttons either to the main scene
 * or to a reload of the same level. ShowFail pauses time, shows a full-screen ad only when the
 * game was not already in the Fail state, reports the failed level, swaps the main HUD for the
 * shared background and plays the title and background tweens. HideFail reverses this, and the
 * fail panel is switched off 0.2 seconds after its hide tween starts. Both button handlers reset
 * state and scene time and restore the time scale before loading a scene and calling HideFail.
 */
using UnityEngine;
using LorveRo;

public class GameUI_Fail : MonoSingleton<GameUI_Fail> {

    public GameObject m_title;
    public GameObject m_yes;
    public GameObject m_no;
    public GameObject m_share;		      
    public GameObject m_comment;
    public GameObject m_failMgr;
    
    void Awake()
    {
        base.Awake();
    }
    
    public void InitEN()
    {
        m_title.GetComponent<UISprite>().spriteName = "GameOver-Title-EN";
        m_title.GetComponent<UISprite>().MakePixelPerfect();
        NGUITools.SetUIImageButtonSprite(m_yes, "Yes-EN");
        NGUITools.SetUIImageButtonSprite(m_no, "Exit-EN");
    }
    
	public void ShowFail()
	{
        Time.timeScale = 0;
        // The state check comes before the state is set to Fail below, so calling ShowFail again
        // while already failed does not show a second ad.
        if (NGUI_GameState.m_gameState != NGUI_EGameState.Fail)
        {
            // Each of the policies GG1, GG2 and GG3 shows the same ad; any other policy shows
            // none.
            switch (LorveRo.XQSystem.instance.Policy)
            {
                case LorveRo.XQSystem.ADPolicy.GG1: LorveRo.XQFullInsert.instance.showAD(null); break;
                case LorveRo.XQSystem.ADPolicy.GG2: LorveRo.XQFullInsert.instance.showAD(null); break;
                case LorveRo.XQSystem.ADPolicy.GG3: LorveRo.XQFullInsert.instance.showAD(null); break;
            }

        }

        // The level is reported as nLevel plus one, so nLevel 4 is reported as 5.
        LorveRo.XQUmengStatistics.instance.GameAnalytics_FailLevel(GameConfig.nLevel+1);
		NGUI_GameState.m_gameState = NGUI_EGameState.Fail;
		
		Time.timeScale = 0f;
		
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Fail);
		
		MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(false);	
		
		// The controller object belongs to GameUI_Finish, which finds it by the name "Controllers"
		// in its Start.
		MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");

		MonoSingleton<GameUI>.instance.m_background.SetActive(true);
		m_failMgr.SetActive(true);

		ShowTween();
	}
	
	public void HideFail()
	{		
		// The time scale is restored before HideTween, because its delayed FailInactive call runs
		// on scaled time and would not fire while the time scale is still 0.
		Time.timeScale = 1f;
		MonoSingleton<GameUI>.instance.m_background.SetActive(false);
		MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(true);
		HideTween();
	}
	
	
	public void ShowTween()
	{
		m_title.GetComponent<UIPlayTween>().Play(true);
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(true);
	}
	
	public void HideTween()
	{
		m_title.GetComponent<UIPlayTween>().Play(false);	
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(false);	
		Invoke("FailInactive",0.2f);
	}
		
	public void FailInactive()
	{
		m_failMgr.SetActive(false);
	}
		
	public void SetBtnPos() {
        
        // The panel is active only while the two buttons are moved, and is switched off again
        // afterwards.
        m_failMgr.SetActive(true);
		// The share button sits 200 units left of the board's right edge, so a board width of 1024
		// gives x = 312, and the comment button lands at 412.
		m_share.transform.localPosition = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth/2 - 200, m_share.transform.localPosition.y, m_share.transform.localPosition.z);
        m_comment.transform.localPosition = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth/2 - 100, m_comment.transform.localPosition.y, m_comment.transform.localPosition.z);
        m_failMgr.SetActive(false);
    }
	
	void Start () {
        base.Start();
		
		UIEventListener.Get(m_yes).onClick = YesClick;
		UIEventListener.Get(m_no).onClick = NoClick;
		
		UIEventListener.Get(m_share).onClick = ShareClick;
		UIEventListener.Get(m_comment).onClick = CommentClick;
		
	}
	
	public void CommentClick(GameObject obj)
	{
       
	}
	
	public void ShareClick(GameObject obj)
	{
	
	}
		
	public void NoClick(GameObject obj)
	{
		NGUI_GameState.m_gameState = NGUI_EGameState.Task;
		Time.timeScale = 1f;
		MonoSingleton<SceneTime>.instance.Reset();
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		// The main scene is loaded before HideFail, and the state has already been set to Task.
		GameScene.LoadLevel(GameScene.m_mainScene);
		HideFail();
	}
	
	public void YesClick(GameObject obj)
	{
		NGUI_GameState.m_gameState = NGUI_EGameState.Cruise;
		Time.timeScale = 1f;
		MonoSingleton<SceneTime>.instance.Reset();
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		// Normal mode reloads the level by player type and level, and Trial mode loads the trial
		// scene indexed by player type; any other mode loads nothing but still hides the screen.
		if (GameConfig.nGameMode == EGameMode.Normal)
		{
			GameScene.LoadLevel(GameConfig.nPlayerType, GameConfig.nLevel);
		}
		else if (GameConfig.nGameMode == EGameMode.Trial)
		{
			GameScene.LoadLevel(Mode.m_trialSceneName[(int)GameConfig.nPlayerType]);
		}
		HideFail();
	}
	
	void Update () {
	}
}
