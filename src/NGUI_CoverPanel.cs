/*
 * Drives the title screen. Awake fixes which corner buttons, logos and language are active, and
 * Start wires the click handlers, places widgets from the background width and plays the entry
 * tweens. Positions are set by writing the x of each widget's TweenPosition endpoints, so the
 * Set*Pos calls must come before ShowTween plays them. ShowTween and HideTween reach paired
 * Play*Tween and Play*TweenBack methods through Invoke by name, and switch every button under the
 * panel on or off. Moving to the garage or task screen runs HideTween plus the target panel's Show
 * and ShowTween.
 */
using UnityEngine;
using System.Collections;
using LorveRo;

public class NGUI_CoverPanel : UI_PanelSingleton<NGUI_CoverPanel>
{
	public GameObject m_logo;
	public GameObject m_sound;
	public GameObject m_music;
	public GameObject m_moreGame;
	public GameObject m_startBtn;
	public GameObject m_startBackground;
	public GameObject m_garageBtn;
	public GameObject m_btnsMgr;

	private void Awake()
	{
		base.Awake();
		// The list order (coupon, social, info, rank, more-game) becomes left-to-right slot order
		// in updateTopLeftButtonsPos. The list is created here, so nothing that reads it may run
		// before Awake.
		m_TopLeftButtons = new ArrayList();
		bt_Rate.gameObject.SetActive(false);
		m_TopLeftButtons.Add(bt_Coupon);
		m_TopLeftButtons.Add(bt_Social);
		m_TopLeftButtons.Add(bt_info);
		m_TopLeftButtons.Add(bt_Rank);
		m_TopLeftButtons.Add(bt_moregame);
		SetExcavator();
		EasyTouchMyInput.instance.SetTarget();
		// These visibility settings, which leave only the more-game corner button shown, must come
		// before updateTopLeftButtonsPos, because it lays out just the active buttons.
		this.bt_Coupon.gameObject.SetActive(false);
		this.bt_info.gameObject.SetActive(false);
		this.bt_Rank.gameObject.SetActive(false);
		this.bt_Social.gameObject.SetActive(false);
		this.bt_Rate.gameObject.SetActive(false);
		this.bt_moregame.gameObject.SetActive(true);
		if (GameConfig.m_gameLanguage == GameLanguage.EN)
		{
			Localization.language = "ENGLISH";
		}
		else
		{
			Localization.language = "CHINESE";
		}
		updateTopLeftButtonsPos();
		m_moreGame.gameObject.SetActive(false);
		m_moreGame.gameObject.SetActive(XQVedio.instance.ShowMoreGame());
		m_LogoSpriteXQ.enabled = false;
		m_LogoXQ3D.SetActive(false);
		m_LogoJALDEREL.SetActive(false);
		m_LogoFENLATRO.SetActive(true);
		m_GameObjFENLATRO_BH.SetActive(false);
	}

	/// <summary>
	/// The first load in a session shows the cover and clears NGUI_PanelManager.m_isFirstLogin, so
	/// every later load starts hidden. Positions are set before ShowTween so that the tweens play
	/// toward the computed endpoints.
	/// </summary>
	private void Start()
	{
		base.Start();
		if (NGUI_PanelManager.m_isFirstLogin)
		{
			Show();
			NGUI_PanelManager.m_isFirstLogin = false;
		}
		else
		{
			Hide();
		}
		SetMusicSprite();
		SetSoundSprite();
		UIEventListener.Get(m_sound).onClick += this.SoundBtnClick;
		UIEventListener.Get(m_music).onClick += this.MusicBtnClick;
		UIEventListener.Get(m_moreGame).onClick += this.MoreGameClick2;
		UIEventListener.Get(m_startBtn).onClick += this.StartBtnClick;
		UIEventListener.Get(m_garageBtn).onClick += this.GarageBtnClick;
		UIEventListener.Get(m_shareOK).onClick += this.InviteFriendsClick;
		UIEventListener.Get(m_couponOK).onClick += this.CouponOKClick;
		UIEventListener.Get(m_couponQuit).onClick += this.CouponQuitClick;
		UIEventListener.Get(m_shareQuit).onClick += this.ShareQuitClick;
		UIEventListener.Get(this.bt_moregame.gameObject).onClick += this.MoreGameClick;
		UIEventListener.Get(this.bt_info.gameObject).onClick += this.InfoClick;
		SetStartBackgroundPos();
		SetStartPos();
		SetLogoPos();
		SetGaragePos();
		SetSoundBtnPos();
		SetMusicBtnPos();
		SetMoreGame();
		// ShowTween always sets the game state to Cover, so the Task override below must follow it
		// to take effect.
		this.ShowTween();
		if (GameSave.instance.music)
		{
			NGUI_Sound.instance.PlayMusic();
		}
		// m_isFirstLogin was cleared above on first login, so a later load is told by the cover
		// being hidden.
		if (!m_mgr.activeSelf)
		{
			NGUI_GameState.m_gameState = NGUI_EGameState.Task;
		}
	}

	/// <summary>
	/// Packs the active buttons left to right, 100 units apart, and skips inactive ones without
	/// leaving gaps. With only bt_moregame active (list index 4), it takes slot 0 at x = 100 * 0.5
	/// = 50, y = -50; a second active button would go to x = 150. Each entry is cast to UIButton,
	/// so only UIButtons may be added.
	/// </summary>
	private void updateTopLeftButtonsPos()
	{
		int slot = 0;
		for (int i = 0; i < this.m_TopLeftButtons.Count; i++)
		{
			UIButton button = (UIButton)this.m_TopLeftButtons[i];
			if (button.gameObject.activeSelf)
			{
				button.transform.localPosition = new Vector3(100f * (slot + 0.5f), -50f, 0f);
				slot++;
			}
		}
	}

	public void MoreGameClick(GameObject obj)
	{

	}

	public void InfoClick(GameObject obj)
	{
		CoverInfoLayer.instance.showLayer();
	}

	/// <summary>
	/// Turns interaction on or off for each listed control. HideShareMgr and the coupon and share
	/// quit handlers call it with true when their dialogs close.
	/// </summary>
	public void EnableButtons(bool state)
	{
		NGUITools.EnableButtons(this.m_sound, state);
		NGUITools.EnableButtons(this.m_music, state);
		NGUITools.EnableButtons(this.m_moreGame, state);
		NGUITools.EnableButtons(this.bt_Rate.gameObject, state);
		NGUITools.EnableButtons(this.bt_Coupon.gameObject, state);
		NGUITools.EnableButtons(this.bt_moregame.gameObject, state);
		NGUITools.EnableButtons(this.bt_Social.gameObject, state);
		NGUITools.EnableButtons(this.m_startBtn, state);
		NGUITools.EnableButtons(this.m_garageBtn, state);
		NGUITools.EnableButtons(this.bt_Rank.gameObject, state);
	}

	/// <summary>
	/// Fills one ranking row. no is the 1-based rank, so no = 1 writes rankItem[0], and a no below
	/// 1 or above rankItem.Length throws. The row needs a RankItemCreate whose index, name, score
	/// and local children carry UILabels. A null or empty local hides that label rather than
	/// showing blank text.
	/// </summary>
	public void SetItemContent(GameObject[] rankItem, int no, string name, string score, string local, string localSprite)
	{
		GameObject row = rankItem[no - 1];
		RankItemCreate item = row.GetComponent<RankItemCreate>();
		item.m_index.GetComponent<UILabel>().text = no.ToString();
		item.m_name.GetComponent<UILabel>().text = name;
		item.m_score.GetComponent<UILabel>().text = score;
		if (!string.IsNullOrEmpty(local))
		{
			item.m_local.SetActive(true);
			item.m_local.GetComponent<UILabel>().text = local;
		}
		else
		{
			item.m_local.SetActive(false);
		}
		if (!string.IsNullOrEmpty(localSprite))
		{
			item.m_localSprite.SetActive(false);
		}
		else
		{
			item.m_localSprite.SetActive(false);
		}
	}

	public void SetExcavator()
	{
		// The list position is the index ShowExcavator matches against NGUI_Garage's
		// m_currentExcavator: 0 middle, 1 small, 2 big. The method only appends, so each call adds
		// three more entries.
		m_arrExcavator.Add(m_excavatorMiddle0);
		m_arrExcavator.Add(m_excavatorSmall0);
		m_arrExcavator.Add(m_excavatorBig);
	}

	/// <summary>
	/// Every call increments the static GameConfig.CoverAdTime before the check. The first call
	/// leaves it at 1 and skips; from the second call on, it is 2 or more and
	/// XQFullInsert.instance.showAD runs. Only the GG1, GG2 and GG3 policies show anything; any
	/// other policy just counts.
	/// </summary>
	public void showCoverAd()
	{
		GameConfig.CoverAdTime++;
		if (XQSystem.instance.Policy == XQSystem.ADPolicy.GG1)
		{
			if (GameConfig.CoverAdTime >= 2)
			{
				XQFullInsert.instance.showAD(null);
			}
		}
		else if (XQSystem.instance.Policy == XQSystem.ADPolicy.GG2)
		{
			if (GameConfig.CoverAdTime >= 2)
			{
				XQFullInsert.instance.showAD(null);
			}
		}
		else if (XQSystem.instance.Policy == XQSystem.ADPolicy.GG3 && GameConfig.CoverAdTime >= 2)
		{
			XQFullInsert.instance.showAD(null);
		}
	}

	/// <summary>
	/// Slides the logo from 500 units past the left edge to sitting flush against it. With
	/// m_backgroundWidth 1280 and a 400-wide logo, from.x = -640 - 500 = -1140 and to.x = -640 +
	/// 200 = -440. Only x is written.
	/// </summary>
	public void SetLogoPos()
	{
		this.m_logo.GetComponent<TweenPosition>().from.x = -MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f - 500f;
		this.m_logo.GetComponent<TweenPosition>().to.x = -MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f + this.m_logo.GetComponent<UISprite>().width / 2f;
	}

	/// <summary>
	/// Play(true) runs the UIPlayTween forward and the matching *Back method runs it in reverse.
	/// ShowTween and HideTween start these through Invoke by string name, so renaming one breaks
	/// that call without a compile error.
	/// </summary>
	public void PlayLogoTween()
	{
		this.m_logo.GetComponent<UIPlayTween>().Play(true);
	}

	public void PlayLogoTweenBack()
	{
		this.m_logo.GetComponent<UIPlayTween>().Play(false);
	}

	public void PlaySoundTween()
	{
		this.m_sound.GetComponent<UIPlayTween>().Play(true);
	}

	public void PlaySoundTweenBack()
	{
		this.m_sound.GetComponent<UIPlayTween>().Play(false);
	}

	public void PlayMusicTween()
	{
		this.m_music.GetComponent<UIPlayTween>().Play(true);
	}

	public void PlayMusicTweenBack()
	{
		this.m_music.GetComponent<UIPlayTween>().Play(false);
	}

	public void PlayMoreGameTween()
	{
		this.m_moreGame.GetComponent<UIPlayTween>().Play(true);
	}

	public void PlayMoreGameTweenBack()
	{
		this.m_moreGame.GetComponent<UIPlayTween>().Play(false);
	}

	/// <summary>
	/// Fades the first UISprite found under the start button to full opacity over 0.2 s rather than
	/// using a UIPlayTween. If no sprite is found, nothing happens; the *Back version fades it to
	/// 0.
	/// </summary>
	public void PlayStartTween()
	{
		UISprite sprite = this.m_startBtn.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			TweenAlpha.Begin(sprite.gameObject, 0.2f, 1f);
		}
	}

	public void PlayStartTweenBack()
	{
		UISprite sprite = this.m_startBtn.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			TweenAlpha.Begin(sprite.gameObject, 0.2f, 0f);
		}
	}

	public void PlayStartBackgroundTween()
	{
		this.m_startBackground.GetComponent<UIPlayTween>().Play(true);
	}

	public void PlayStartBackgroundTweenBack()
	{
		this.m_startBackground.GetComponent<UIPlayTween>().Play(false);
	}

	public void PlayGarageBtnTween()
	{
		UISprite sprite = this.m_garageBtn.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			TweenAlpha.Begin(sprite.gameObject, 0.2f, 1f);
		}
	}

	public void PlayGarageBtnTweenBack()
	{
		UISprite sprite = this.m_garageBtn.GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			TweenAlpha.Begin(sprite.gameObject, 0.2f, 0f);
		}
	}

	/// <summary>
	/// Lines the button up with the start background's width rather than its own width: x = 1280/2
	/// - 300/2 = 490 for a 300-wide background, at y = -188. SetGaragePos uses the same x, 100
	/// units lower.
	/// </summary>
	public void SetStartPos()
	{
		this.m_startBtn.transform.localPosition = new Vector3(MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f - this.m_startBackground.GetComponent<UISprite>().width / 2f, -188f, 0f);
	}

	public void SetGaragePos()
	{
		this.m_garageBtn.transform.localPosition = new Vector3(MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f - this.m_startBackground.GetComponent<UISprite>().width / 2f, -288f, 0f);
	}

	public void SetStartBackgroundPos()
	{
		this.m_startBackground.GetComponent<TweenPosition>().from.x = MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f - this.m_startBackground.GetComponent<UISprite>().width / 2f;
		this.m_startBackground.GetComponent<TweenPosition>().to.x = MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f - this.m_startBackground.GetComponent<UISprite>().width / 2f;
	}

	/// <summary>
	/// from and to get the same x, so the tween does not move this button sideways. That x is 80
	/// units in from the left edge plus half the tweenTarget sprite, for example -640 + 50 + 80 =
	/// -510 for a 100-wide sprite.
	/// </summary>
	public void SetSoundBtnPos()
	{
		this.m_sound.GetComponent<TweenPosition>().from.x = -MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f + this.m_sound.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + 80f;
		this.m_sound.GetComponent<TweenPosition>().to.x = -MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f + this.m_sound.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + 80f;
	}

	/// <summary>
	/// Places music one full sprite width right of where sound would sit, plus 10 units: -640 + 50
	/// + 100 + 90 = -400 for a 100-wide sprite, which is 110 units from sound's -510. This spacing
	/// relies on both sprites having the same width.
	/// </summary>
	public void SetMusicBtnPos()
	{
		this.m_music.GetComponent<TweenPosition>().from.x = -MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f + this.m_music.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + this.m_music.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width + 90f;
		this.m_music.GetComponent<TweenPosition>().to.x = -MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f + this.m_music.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + this.m_music.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width + 90f;
	}

	/// <summary>
	/// Precedence makes this (width / 2) * 5, which is 2.5 widths in from the left edge plus 100.
	/// For example, -640 + 250 + 100 = -290 for a 100-wide sprite.
	/// </summary>
	public void SetMoreGame()
	{
		float x = -MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f + this.m_moreGame.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f * 5f + 100f;
		this.m_moreGame.GetComponent<TweenPosition>().from.x = x;
		this.m_moreGame.GetComponent<TweenPosition>().to.x = x;
	}

	/// <summary>
	/// Switches on the garage's 3D camera, hands the screen to NGUI_Garage, hides NGUI_Prestige,
	/// and then shows the model that matches the garage's current selection.
	/// </summary>
	public void GarageBtnClick(GameObject obj)
	{
		NGUI_Garage.instance._camera3D.gameObject.SetActive(true);
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		MonoSingleton<NGUI_CoverPanel>.instance.HideTween();
		MonoSingleton<NGUI_Garage>.instance.Show();
		MonoSingleton<NGUI_Garage>.instance.ShowTween();
		MonoSingleton<NGUI_Prestige>.instance.Hide();
		ShowExcavator();
	}

	public void GenerateNameClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
	}

	public void CouponQuitClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		MonoSingleton<NGUI_CoverPanel>.instance.m_couponMgr.SetActive(false);
		MonoSingleton<NGUI_CoverPanel>.instance.EnableButtons(true);
	}

	public void ShareQuitClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		MonoSingleton<NGUI_CoverPanel>.instance.m_shareMgr.SetActive(false);
		MonoSingleton<NGUI_CoverPanel>.instance.EnableButtons(true);
	}

	public void CouponOKClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		this.m_couponHint.GetComponent<UILabel>().text = string.Empty;
	}

	/// <summary>
	/// Closes the share dialog first, then opens the share with text chosen by
	/// GameConfig.m_gameLanguage. For any language other than CN or EN, the dialog closes and no
	/// share opens.
	/// </summary>
	public void InviteFriendsClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		this.HideShareMgr();
		if (GameConfig.m_gameLanguage == GameLanguage.CN)
		{
			XQUMengSocial.instance.openShare("非常真实的3D模拟游戏《挖掘机大师3D》，不用去XX技校了，手机上想玩就能玩，一起来试试吧。", ShareType.ShareExcavator);
		}
		else if (GameConfig.m_gameLanguage == GameLanguage.EN)
		{
			XQUMengSocial.instance.openShare("In\u00a0the\u00a0game\u00a0you\u00a0can\u00a0challenge\u00a0the\u00a0same\u00a0task\u00a0of\u00a0\u00a0'World\u00a0Excavator\u00a0Championship'.", ShareType.ShareExcavator);
		}
	}

	public void HideShareMgr()
	{
		this.m_shareMgr.SetActive(false);
		EnableButtons(true);
	}

	/// <summary>
	/// Activates only the entry whose index equals NGUI_Garage.instance.m_currentExcavator, so
	/// index 2 shows m_excavatorBig. An index outside 0..Count-1 leaves every model hidden.
	/// </summary>
	public void ShowExcavator()
	{
		for (int i = 0; i < m_arrExcavator.Count; i++)
		{
			if (i == NGUI_Garage.instance.m_currentExcavator)
			{
				((GameObject)m_arrExcavator[i]).SetActive(true);
			}
			else
			{
				((GameObject)m_arrExcavator[i]).SetActive(false);
			}
		}
	}

	public void HideExcavator()
	{
		for (int j = 0; j < m_arrExcavator.Count; j++)
		{
			((GameObject)m_arrExcavator[j]).SetActive(false);
		}
	}

	/// <summary>
	/// Same hand-off as GarageBtnClick but to NGUI_Task, without the 3D camera or the excavator
	/// models.
	/// </summary>
	public void StartBtnClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		MonoSingleton<NGUI_CoverPanel>.instance.HideTween();
		MonoSingleton<NGUI_Task>.instance.Show();
		MonoSingleton<NGUI_Task>.instance.ShowTween();
		MonoSingleton<NGUI_Prestige>.instance.Hide();
	}

	public void SetMusicSprite()
	{
		if (!GameSave.instance.music)
		{
			NGUITools.SetUIImageButtonSprite(this.m_music, "Cover-MusicOff");
		}
		else
		{
			NGUITools.SetUIImageButtonSprite(this.m_music, "Cover-MusicOn");
		}
	}

	public void SetSoundSprite()
	{
		if (!GameSave.instance.sound)
		{
			NGUITools.SetUIImageButtonSprite(this.m_sound, "Cover-SoundOff");
		}
		else
		{
			NGUITools.SetUIImageButtonSprite(this.m_sound, "Cover-SoundOn");
		}
	}

	public void SoundBtnClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		GameSave.instance.sound = !GameSave.instance.sound;
		SetSoundSprite();
	}

	public void MoreGameClick2(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		XQVedio.instance.OpenMoreGame();
	}

	/// <summary>
	/// Music is started or stopped here, as well as saved, because this panel otherwise starts it
	/// only once, in Start.
	/// </summary>
	public void MusicBtnClick(GameObject obj)
	{
		NGUI_Sound.instance.PlaySound(SoundEnum.Button);
		GameSave.instance.music = !GameSave.instance.music;
		if (GameSave.instance.music)
		{
			NGUI_Sound.instance.PlayMusic();
		}
		else
		{
			NGUI_Sound.instance.StopMusic();
		}
		SetMusicSprite();
	}

	/// <summary>
	/// Swaps the logo, button and dialog art to English variants when the language is EN.
	/// MakePixelPerfect resizes the logo to its new sprite, and SetLogoPos reads that width. The CN
	/// branch leaves the scene's art as it is.
	/// </summary>
	public override void InitEN()
	{
		if (GameConfig.m_gameLanguage == GameLanguage.EN)
		{
			this.m_logo.GetComponent<UISprite>().spriteName = "Cover-LogoEN";
			this.m_logo.GetComponent<UISprite>().MakePixelPerfect();
			NGUITools.SetUIImageButtonSprite(this.m_startBtn, "Cover-StartEN");
			NGUITools.SetUIImageButtonSprite(this.m_garageBtn, "GarageEN");
			this.m_garageBtn.transform.localScale = new Vector3(1f, 1f, 1f);
			NGUITools.SetUIImageButtonSprite(this.bt_Social.gameObject, "Share");
			NGUITools.SetSprite(this.m_shareTitle, "Share_Coupon_Title_EN");
			NGUITools.SetUIImageButtonSprite(this.m_shareOK, "Share_Coupon_Invite_EN");
			this.m_shareCodeDes.GetComponent<UILabel>().text = "if your friends use your coupon\r\ncoder first time, you both can get \r\n3000 golds for reward!";
			NGUITools.SetSprite(this.m_couponTitle, "Coupon_Title_EN");
			this.m_couponTitle.transform.localScale = Vector3.one * 0.8f;
			NGUITools.SetUIImageButtonSprite(this.m_couponOK, "Input_OK_EN");
		}
		else if (GameConfig.m_gameLanguage == GameLanguage.CN)
		{
		}
	}

	/// <summary>
	/// Invoke runs each method by name after the given delay in seconds. The logo, sound, music,
	/// more-game and background tweens start at once, while the garage and start buttons fade in
	/// 0.3 s later.
	/// </summary>
	public override void ShowTween()
	{
		NGUITools.EnableButtons(MonoSingleton<NGUI_CoverPanel>.instance.gameObject, true);
		NGUI_GameState.m_gameState = NGUI_EGameState.Cover;
		Invoke("PlayLogoTween", 0f);
		Invoke("PlayGarageBtnTween", 0.3f);
		Invoke("PlayStartTween", 0.3f);
		Invoke("PlaySoundTween", 0f);
		Invoke("PlayMusicTween", 0f);
		Invoke("PlayMoreGameTween", 0f);
		Invoke("PlayStartBackgroundTween", 0f);
		// The ad counter advances only while m_mgr is active in the hierarchy, so a ShowTween on a
		// hidden cover does not count.
		if (m_mgr.activeInHierarchy)
		{
			showCoverAd();
		}
	}

	/// <summary>
	/// Disabling the buttons first stops clicks during the reverse animation. It does not hide
	/// m_mgr or change the game state; callers show the next panel themselves.
	/// </summary>
	public override void HideTween()
	{
		NGUITools.EnableButtons(MonoSingleton<NGUI_CoverPanel>.instance.gameObject, false);
		Invoke("PlayLogoTweenBack", 0f);
		Invoke("PlayStartTweenBack", 0f);
		Invoke("PlayGarageBtnTweenBack", 0f);
		Invoke("PlaySoundTweenBack", 0f);
		Invoke("PlayMusicTweenBack", 0f);
		Invoke("PlayMoreGameTweenBack", 0f);
		Invoke("PlayStartBackgroundTweenBack", 0f);
	}
	
	public ArrayList m_arrExcavator = new ArrayList();

	public GameObject m_excavatorMiddle0;

	public GameObject m_excavatorSmall0;

	public GameObject m_excavatorBig;

	public UIButton bt_Rate;

	public UIButton bt_Social;

	public UIButton bt_Coupon;

	public UIButton bt_Rank;

	public UIButton bt_moregame;

	public UIButton bt_info;

	private ArrayList m_TopLeftButtons;

	public GameObject m_shareMgr;

	public GameObject m_shareTitle;

	public GameObject m_shareOK;

	public GameObject m_shareCouponCode;

	public GameObject m_shareCodeDes;

	public GameObject m_shareQuit;

	public GameObject m_couponMgr;

	public GameObject m_couponInput;

	public GameObject m_couponTitle;

	public GameObject m_couponOK;

	public GameObject m_couponHint;

	public GameObject m_couponQuit;

	public UISprite m_LogoSpriteXQ;

	public GameObject m_LogoXQ3D;

	public GameObject m_LogoJALDEREL;

	public GameObject m_LogoFENLATRO;

	public GameObject m_LogoDORDAVIA;

	public GameObject m_GameObjFENLATRO_BH;
}
