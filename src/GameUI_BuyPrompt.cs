/*
 * Shows the insufficient-coins prompt, whose panel root m_mgr is activated by GameUI_Collider when
 * a continue cannot be paid. Buy closes the prompt and opens GoldShop. Cancel closes it and,
 * depending on the game mode, returns to the collider panel or to the trial panel.
 */
using UnityEngine;

public class GameUI_BuyPrompt : MonoSingleton<GameUI_BuyPrompt>
{
	public GameObject m_buy;
	public GameObject m_cancel;
	public GameObject m_content;
	public GameObject m_mgr;
	public GameObject m_bg;
	// Use this for initialization
	void Awake() {

		base.Awake();
	}

	void Start() {
		base.Start();
		Init();
		InitEN();
	}

	public void InitEN() {
		if (GameConfig.m_gameLanguage == GameLanguage.EN) {
			m_content.transform.GetComponent<UILabel>().text = "Insufficient coins, buy some.";
			NGUITools.SetUIImageButtonSprite(m_buy, "Buybtnen");
			NGUITools.SetUIImageButtonSprite(m_cancel, "Cancel-EN");
		}
	}

	public void Init() {
		UIEventListener.Get(this.m_buy).onClick = BuyClick;
		UIEventListener.Get(this.m_cancel).onClick = CancelClick;

		float ratio = (float)Screen.width / (float)Screen.height;
		// Stretches the background to the screen's aspect ratio at the UIRoot's manual height: a
		// 16:9 screen with manualHeight 640 gives (int)(1.777… × 640) = 1137.
		this.m_bg.GetComponent<UISprite>().width = (int)(ratio * this.gameObject.transform.root.GetComponent<UIRoot>().manualHeight);
		m_buy.SetActive(false);
	}

	public void BuyClick(GameObject obj) {
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		m_mgr.SetActive(false);
		MonoSingleton<GoldShop>.instance.InitAndShow();
	}

	public void CancelClick(GameObject obj) {
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		m_mgr.SetActive(false);
		// In any mode other than Normal or Trial, the prompt just closes.
		if(GameConfig.nGameMode == EGameMode.Normal)
		{
			MonoSingleton<GameUI_Collider>.instance.ShowTween();
		}
		else if(GameConfig.nGameMode == EGameMode.Trial)
		{
			MonoSingleton<GameUI_Trial>.instance.ShowTrial();
		}

	}

	// Update is called once per frame
	void Update() {

	}
}
