/*
 * Drives the level-complete screen: it saves stars and completion, animates the earned stars,
 * checks achievements that depend on how many levels have been completed, and routes the OK,
 * Again, Next, share and rate buttons. Start fills the two star lists in matching order, so index
 * i pairs an upper star with its lower partner; SetFinishStars and StarsTween both rely on this
 * pairing. ShowFinish sets the star sprites first, with earned stars hidden, and then schedules
 * the star methods by name, 0.3 seconds apart; each of these schedules its lower partner 0.3
 * seconds later. The OK, Again and Next handlers each restore time, reset scene time, stop sound
 * and load a scene.
 */
using UnityEngine;
using System.Collections;
using LorveRo;

public class GameUI_Finish : MonoSingleton<GameUI_Finish> {

    public GameObject m_finishMgr;
    
    public GameObject m_finishTitle;
    
    public GameObject m_finishStars;
    public GameObject m_finishStar0;
    public GameObject m_finishStar00;
    public GameObject m_finishStar1;
    public GameObject m_finishStar11;
    public GameObject m_finishStar2;
    public GameObject m_finishStar22;
    public GameObject m_finishStar3;
    public GameObject m_finishStar33;
    public GameObject m_finishStar4;
    public GameObject m_finishStar44;
    
    public GameObject m_finishOK;
    public GameObject m_finishNext;
    public GameObject m_finishAgain;
    
    public GameObject m_share;
    public GameObject m_comment;
    
    public GameObject m_timeMgr;
    public GameObject m_timeIcon;
    public GameObject m_timeLabel;
    
    public GameObject m_controller;
    
    /// <summary>
    /// Holds the five upper stars at indices 0 to 4, added in Start; it must stay the same length
    /// and order as m_downStars, because both are read with the same index.
    /// </summary>
    public System.Collections.ArrayList m_upStars = new System.Collections.ArrayList();
    public System.Collections.ArrayList m_downStars = new System.Collections.ArrayList();
    
    public Hashtable m_completedTask = new Hashtable();
    
    public GameObject m_goldLabel;
    
    public GameObject m_rankScoreLabel;
    public GameObject m_rankIcon;
    
    public void SetTime()
    {
        // Copies whatever text the main UI's time label shows at the moment of the call.
        m_timeLabel.GetComponent<UILabel>().text = MonoSingleton<GameUI_MainUI>.instance.m_timeLabel.GetComponent<UILabel>().text;
    }
	public void InitEN()
	{
	    if (GameConfig.m_gameLanguage == GameLanguage.EN)
	    {
		    m_finishTitle.GetComponent<UISprite>().spriteName = "Over-EN";
	        m_finishTitle.GetComponent<UISprite>().MakePixelPerfect();
	        NGUITools.SetUIImageButtonSprite(m_finishNext, "GameResult-NextEN");
	        NGUITools.SetUIImageButtonSprite(m_finishOK, "OK-EN");
	        NGUITools.SetUIImageButtonSprite(m_finishAgain, "Finish-Againen");
            NGUITools.SetUIImageButtonSprite(m_share, "Share");
	    }
	}
	
	public void SetFinishPage()
	{
        // The panel is active only while the buttons are positioned and their click handlers
        // registered, and is switched off again before the rank widgets are hidden.
        m_finishMgr.SetActive(true);
		SetBtnPos();
		UIEventListener.Get(m_finishOK).onClick = FinishOKClick;
		UIEventListener.Get(m_finishNext).onClick = NextBtnClick;
		UIEventListener.Get(m_finishAgain).onClick = AgainBtnClick;
        UIEventListener.Get(m_share).onClick = onClickShare;
        UIEventListener.Get(m_comment).onClick = onClickComment;
		m_finishMgr.SetActive(false);

        m_rankScoreLabel.SetActive(false);
        m_rankIcon.SetActive(false);
	}
	
	public void AgainBtnClick(GameObject obj)
	{
		Time.timeScale = 1f;
		
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		
		MonoSingleton<SceneTime>.instance.Reset();
        MonoSingleton<NGUI_Sound>.instance.StopSound();
		GameScene.LoadLevel(GameConfig.nPlayerType,GameConfig.nLevel);
	}
	
	public void NextBtnClick(GameObject obj)
	{
		NGUI_GameState.m_gameState = NGUI_EGameState.Cruise;
		Time.timeScale = 1f;
		
		
		MonoSingleton<SceneTime>.instance.Reset();
		
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        MonoSingleton<NGUI_Sound>.instance.StopSound();
		// The next level is capped at 15: nLevel 14 loads 15, and nLevel 15 loads 15 again.
		GameScene.LoadLevel(GameConfig.nPlayerType,Mathf.Min(GameConfig.nLevel+1,15));
	}
	
	public void FinishOKClick(GameObject obj)
	{
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

		// The finish screen starts hiding before the state changes to Task and the main scene
		// loads.
		HideFinish();
		MonoSingleton<SceneTime>.instance.Reset();
		NGUI_GameState.m_gameState = NGUI_EGameState.Task;
        MonoSingleton<NGUI_Sound>.instance.StopSound();
		GameScene.LoadLevel(GameScene.m_mainScene);
	}

    public void onClickShare(GameObject obj)
    {
        // Each of the two languages has its own share text; any other language opens no share.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            LorveRo.XQUMengSocial.instance.openShare("非常真实的3D模拟游戏《挖掘机大师3D》，不用去XX技校了，手机上想玩就能玩，一起来试试吧。", LorveRo.ShareType.ShareExcavator);
        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
			XQUMengSocial.instance.openShare("In\u00A0the\u00A0game\u00A0you\u00A0can\u00A0challenge\u00A0the\u00A0same\u00A0task\u00A0of\u00A0\u00A0'World\u00A0Excavator\u00A0Championship'.", LorveRo.ShareType.ShareExcavator);
        }
    }

    public void onClickComment(GameObject obj)
    {
        LorveRo.XQPopUpRate.instance.openRateLink();
    }

    /// <summary>
    /// Counts the true flags, giving 0 to 5; for example, true, false, true, true, false gives 3.
    /// </summary>
    public int PosToNum(bool pos1,bool pos2,bool pos3,bool pos4,bool pos5)
    {
        int num = 0;
        if (pos1)
        {
            num++;
        }
        if (pos2)
        {
            num++;
        }
        if(pos3)
        {
            num++;
        }
        if (pos4)
        {
            num++;
        }
        if(pos5)
        {
            num++;
        } 
        return num;
    }

    /// <summary>
    /// The stars saved come from starNum, while the stars shown are counted from the five flags, so
    /// the two can differ.
    /// </summary>
    public void ShowFinish(bool pos1, bool pos2, bool pos3, bool pos4, bool pos5, int goldNum, int starNum)
    {
        // Each of the policies GG1 to GG3 shows the same full-screen ad; other policies show none.
        switch (LorveRo.XQSystem.instance.Policy)
        {
            case LorveRo.XQSystem.ADPolicy.GG1: LorveRo.XQFullInsert.instance.showAD(null); break;
            case LorveRo.XQSystem.ADPolicy.GG2: LorveRo.XQFullInsert.instance.showAD(null); break;
            case LorveRo.XQSystem.ADPolicy.GG3: LorveRo.XQFullInsert.instance.showAD(null); break;
        }

        GameSave.instance.SetStarsOfLevel(starNum, GameConfig.nPlayerType, GameConfig.nLevel);

        int shownStars = PosToNum(pos1,pos2,pos3,pos4,pos5);
        NGUI_GameState.m_gameState = NGUI_EGameState.Finish;
        SetFinishNext();
        MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(false);
        // SetFinishStars runs before StarsTween, so the earned stars start hidden and only appear
        // when their tweens fire.
        SetFinishStars(shownStars);
        StarsTween(shownStars);
        SetFinishTotalTime();
        MonoSingleton<GameUI>.instance.m_background.SetActive(true);
        SetGoldNum(goldNum);
        SetTime();
        m_goldLabel.transform.parent.gameObject.SetActive(false);
        m_controller.SendMessage("HideControls");
        // The achievement check runs before SetCompleteOfLevel below, so the total-completion
        // count it reads does not yet include this level's completion mark.
        CheckCompleteSceneNum();
        m_finishMgr.SetActive(true);
        Invoke("ShowTween", 0f);
        GameSave.instance.SetCompleteOfLevel(GameConfig.nPlayerType, GameConfig.nLevel);



    }
    
    public void AddGold(int goldNum)
    {
        // The saved total grows by the amount given, but the label shows only this amount: a total
        // of 100 with goldNum 20 saves 120 and displays "20".
        GameSave.instance.goldNum += goldNum;
        m_goldLabel.GetComponent<UILabel>().text = goldNum.ToString();
    }
    
    public void SetRankScore(int rankScore)
    {
        m_rankScoreLabel.GetComponent<UILabel>().text = rankScore.ToString();
        
    }
    
    
    
    
    
    /// <summary>
    /// Plays the star sound, reveals and tweens the first upper star, then schedules its lower
    /// partner 0.3 seconds later; Star1Tween to Star4Tween follow the same pattern for their own
    /// stars.
    /// </summary>
    public void Star0Tween()
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Star);
        m_finishStar0.SetActive(true);          
        m_finishStar0.GetComponent<UIPlayTween>().Play(true);
        Invoke("Star00Tween",0.3f);
    }
    
    /// <summary>
    /// The lower partner tweens in without a sound of its own.
    /// </summary>
    public void Star00Tween()
    {
        m_finishStar00.SetActive(true);
        m_finishStar00.GetComponent<UIPlayTween>().Play(true);
    }
    
    public void Star1Tween()
    {

        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Star);
        m_finishStar1.SetActive(true);
        m_finishStar1.GetComponent<UIPlayTween>().Play(true);
        Invoke("Star11Tween",0.3f);

    }

    public void Star11Tween()
    {
        m_finishStar11.SetActive(true);
        m_finishStar11.GetComponent<UIPlayTween>().Play(true);
    }

    public void Star2Tween()
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Star);
        m_finishStar2.SetActive(true);
        m_finishStar2.GetComponent<UIPlayTween>().Play(true);
        Invoke("Star22Tween",0.3f);
    }

    public void Star22Tween()
    {
        m_finishStar22.SetActive(true);
        m_finishStar22.GetComponent<UIPlayTween>().Play(true);
    }

    public void Star3Tween()
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Star);
        m_finishStar3.SetActive(true);
        m_finishStar3.GetComponent<UIPlayTween>().Play(true);
        Invoke("Star33Tween",0.3f);
    }

    public void Star33Tween()
    {
        m_finishStar33.SetActive(true);
        m_finishStar33.GetComponent<UIPlayTween>().Play(true);
    }

    public void Star4Tween()
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Star);
        m_finishStar4.SetActive(true);
        m_finishStar4.GetComponent<UIPlayTween>().Play(true);
        Invoke("Star44Tween",0.3f);
    }

    public void Star44Tween()
    {
        m_finishStar44.SetActive(true);
        m_finishStar44.GetComponent<UIPlayTween>().Play(true);
    }

    /// <summary>
    /// The methods are called by the names "Star0Tween" to "Star4Tween", so renaming them breaks
    /// the animation. With num 3, Star0, Star1 and Star2 start at 0, 0.3 and 0.6 seconds, and their
    /// partners follow at 0.3, 0.6 and 0.9 seconds. The loop is bounded by m_upStars.Count, so num
    /// above 5 still plays only five stars, and an empty list plays none.
    /// </summary>
    public void StarsTween(int num)
    {
        for (int i = 0; i < m_upStars.Count; i++)
        {
            if (i < num) 
            {
                string method = "Star" + i.ToString() + "Tween";
                Invoke(method, i * 0.3f);                
            }
            else
            {
            }
        }
    }
    
    void OnGUI()
    {
    }
    
    /// <summary>
    /// The first five checks match only the exact counts 5, 10, 20, 50 and 100, so a count of 7
    /// earns none of them. Reaching 32 or more completed levels in total earns the all-complete
    /// entry.
    /// </summary>
    public void CheckCompleteSceneNum()
    {
        int passCount = GameSave.instance.passLevelTime;
        if(passCount == 5)
        {
            MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.CompleteScene, EPrestige.Complete5); 
        }
        
        if(passCount == 10)
        {
            MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.CompleteScene, EPrestige.Complete10); 
        }
        
        if(passCount == 20)
        {
            MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.CompleteScene, EPrestige.Complete20); 
        }
        
        if(passCount == 50)
        {
            MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.CompleteScene, EPrestige.Complete50);
        }
        
        if(passCount == 100)
        {
            MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.CompleteScene, EPrestige.Complete100);
        }

        if (GameSave.instance.GetCompleteOfAll() >= 32)
        {
            MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.CompleteSceneAll, EPrestige.CompleteAll);
        }

        // All five thresholds are submitted on every call, whatever the current count.
        LorveRo.IOS_GameCenter.instance.submitAchievement(passCount,5, EPrestige.Complete5);

        LorveRo.IOS_GameCenter.instance.submitAchievement(passCount,10, EPrestige.Complete10);

        LorveRo.IOS_GameCenter.instance.submitAchievement(passCount,20, EPrestige.Complete20);

        LorveRo.IOS_GameCenter.instance.submitAchievement(passCount,50,EPrestige.Complete50);

        LorveRo.IOS_GameCenter.instance.submitAchievement(passCount,100,EPrestige.Complete100);
    }
    
    public void HideFinish()
    {
		MonoSingleton<GameUI>.instance.m_background.SetActive(false);

		// The main UI's buttons are re-enabled here, but its manager object is not reactivated.
		NGUITools.EnableButtons(MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr,true);
		
		HideTween();
    }
	
	public void ShowTween()
	{
		m_finishTitle.GetComponent<UIPlayTween>().Play(true);
		MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(true);
	}
	
	public void HideTween()
	{
		m_finishTitle.GetComponent<UIPlayTween>().Play(false);
		MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(false);
		// The finish panel is switched off 0.5 seconds after the hide tween starts.
		Invoke("FinishInactive",0.5f);
	}
	
	public void FinishActive()
	{
		// Activates this component's own object, not m_finishMgr.
		gameObject.SetActive(true);
	}
    
	public void FinishInactive()
	{
		m_finishMgr.SetActive(false);
	}
	
	public void SetFinishTotalTime()
	{
		
	}
    public void SetGoldNum(int num)
    {
    }
    
    /// <summary>
    /// Earned indices get the "on" sprite but are set inactive so that StarsTween can reveal them
    /// later, while unearned indices show the "off" sprite at once. With num 2, stars 0 and 1 are
    /// hidden and "on", and stars 2 to 4 are visible and "off".
    /// </summary>
    public void SetFinishStars(int num)
    {
        for (int i = 0; i < m_upStars.Count; i++)
        {
            GameObject upStar = (GameObject)m_upStars[i];
            GameObject downStar = (GameObject)m_downStars[i];
            if (i < num) 
            {
                upStar.GetComponent<UISprite>().spriteName = "Task-StarOn";
                downStar.GetComponent<UISprite>().spriteName = "Task-StarOn";
                upStar.SetActive(false);
                downStar.SetActive(false);
            }
            else
            {
                upStar.GetComponent<UISprite>().spriteName = "Task-StarOff";
                downStar.GetComponent<UISprite>().spriteName = "Task-StarOff";
                upStar.SetActive(true);
                downStar.SetActive(true);
            }
        }
    }
    

    void Awake()
    {
        base.Awake();
        // The Next and share buttons start hidden and are not shown again anywhere in this class.
        m_finishNext.SetActive(false);
        m_share.SetActive(false);
    }

	public void SetBtnPos()
	{		
		// These buttons are placed from the board's left edge: a board width of 1024 gives OK at
		// -352, Again at -152 and Next at 48. The share button goes at 272 and the comment button
		// at 412, both from the right edge.
		m_finishOK.transform.localPosition = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth/2 + 200 -40,m_finishOK.transform.localPosition.y,m_finishOK.transform.localPosition.z);
		m_finishAgain.transform.localPosition = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth/2 + 400 -40,m_finishAgain.transform.localPosition.y,m_finishAgain.transform.localPosition.z);
		m_finishNext.transform.localPosition = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth/2 + 400 + 160,m_finishNext.transform.localPosition.y,m_finishNext.transform.localPosition.z);

		m_share.transform.localPosition = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth/2 - 240, m_share.transform.localPosition.y, m_share.transform.localPosition.z);
        m_comment.transform.localPosition = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth/2 - 100, m_comment.transform.localPosition.y, m_comment.transform.localPosition.z);

        SetFinishNext();
	}
    
    public void SetFinishNext()
    {
    }
    
    void Start () {
        base.Start();
	    // The order of adding defines the index pairing: each upper star's lower partner has the
	    // same index.
	    m_upStars.Add(m_finishStar0);
        m_upStars.Add(m_finishStar1);
        m_upStars.Add(m_finishStar2);
        m_upStars.Add(m_finishStar3);
        m_upStars.Add(m_finishStar4);
        m_downStars.Add(m_finishStar00);
        m_downStars.Add(m_finishStar11);
        m_downStars.Add(m_finishStar22);
        m_downStars.Add(m_finishStar33);
        m_downStars.Add(m_finishStar44);
        // Found by name, this is the object that the other screens send HideControls and
        // ShowControls to.
        m_controller = GameObject.Find("Controllers");
	}
	

	void Update () {
	}
}
