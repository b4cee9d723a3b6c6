/*
 * Sends every scene change through the loading scene: both overloads store the target name in
 * LoadingScene.curScene and then load m_loadScene, so the target must be set before
 * Application.LoadLevel runs.
 */
using UnityEngine;

public static  class GameScene
{
    public static string m_mainScene= "MainScene";
	
    public static string m_loadScene = "LoadingScene"; 
    public static string m_gameScene = "level";   
	
	public static void LoadLevel(EPlayerType playerType, int index)
	{
        Debug.Log(" currentIndex " + index);
        // An index of 16 or more returns before any state changes; a negative index is not checked
        // here.
        if (index >= 16)
        {
            return;
        }

        NGUI_GameState.m_gameState = NGUI_EGameState.Loading;
        GameConfig.nLevel = index;
        // Scenes are numbered in blocks of 16 per player type. A playerType value of 1 with index
        // 3 gives 19, and 19+1 formatted as D2 yields "level20"; type 0 with index 0 gives
        // "level01".
        index = (int)playerType * 16 + GameConfig.nLevel;
        LoadingScene.curScene = m_gameScene + (index + 1).ToString("D2");
        Application.LoadLevel(m_loadScene);
    }

	public static void LoadLevel(string scene)
	{
        LoadingScene.curScene = scene; 
		Application.LoadLevel(m_loadScene);
	}
}
