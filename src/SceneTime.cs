/*
 * Counts play time in a singleton kept across scene loads, adding Time.deltaTime only while
 * NGUI_GameState is InGame. In Trial mode, demoTime runs toward GameUI_Trial.m_trialTime; the
 * trial panel then opens once and the game pauses. In Normal mode, the running total in
 * GameSave.sceneTime drives the play-time achievements. Reset zeroes the per-scene counters but
 * not the saved total.
 */
using UnityEngine;

public class SceneTime : MonoSingleton<SceneTime>
{
	// 试用时间 
	float demoTime = 0;
	public float m_currentSceneTime = 0f;

	public float DemoTime {
		get {
			return demoTime;
		}
		set {
			demoTime = value;
		}
	}
	
	// 初始化变量
	void Awake() {
        base.Awake();
		DontDestroyOnLoad(this);
		
	}
	
	public void Reset()
	{
        m_currentSceneTime = 0;
		demoTime = 0;
	}
	
	public void OnGUI() {
		
	}
	
	
	// 初始化数据
	void Start() {
		base.Start();
		if (GameConfig.nGameMode == EGameMode.Trial) {
			demoTime = 0;
		}
	}

	
	// 逻辑处理
	void Update() 
	{
		if (GameConfig.nGameMode == EGameMode.Trial && NGUI_GameState.m_gameState == NGUI_EGameState.InGame) {
			demoTime += Time.deltaTime;
            m_currentSceneTime += Time.deltaTime;
            // m_isShow stops the panel from reopening every frame once the limit is reached.
            // Setting timeScale to 0 also freezes any counting based on deltaTime.
            if (demoTime >= GameUI_Trial.m_trialTime && !MonoSingleton<GameUI_Trial>.instance.m_isShow) {
				MonoSingleton<GameUI_Trial>.instance.m_isShow = true;
				MonoSingleton<GameUI_Trial>.instance.ShowTrial();
				Time.timeScale = 0;
			}
		}

		if (GameConfig.nGameMode == EGameMode.Normal && NGUI_GameState.m_gameState == NGUI_EGameState.InGame) {
			GameSave.instance.sceneTime += Time.deltaTime;
            m_currentSceneTime += Time.deltaTime;

            // Seconds, checked every frame. Only the band holding the current total is completed:
            // 2000 s lies in 1800–3600 and calls Time30m each frame until 3600. A band already
            // passed before counting resumes is not completed here.
            if (GameSave.instance.sceneTime >= 600 && GameSave.instance.sceneTime < 1800)
            {
                MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.GameTime, EPrestige.Time10m);                
            }
            if (GameSave.instance.sceneTime >= 1800 && GameSave.instance.sceneTime < 3600)
            {
                MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.GameTime, EPrestige.Time30m);                
            }
            if (GameSave.instance.sceneTime >= 3600 && GameSave.instance.sceneTime < 7200)
            {
                MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.GameTime, EPrestige.Time1h);                
            }
            if (GameSave.instance.sceneTime >= 7200 && GameSave.instance.sceneTime < 18000)
            {
                MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.GameTime, EPrestige.Time2h);   
            }
            if (GameSave.instance.sceneTime >= 18000 && GameSave.instance.sceneTime < 180000)
            {
                MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.GameTime, EPrestige.Time5h);    
            }
            if (GameSave.instance.sceneTime >= 180000)
            {
                MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.GameTime, EPrestige.Time50h);        
            }
		}
	}


	
}
