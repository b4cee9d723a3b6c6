/// <summary>
/// Lists the UI states and holds the current one in a single static field,
/// NGUI_GameState.m_gameState, which other classes both set and test to decide what runs.
/// CanPlaySound answers false in eight states (Cruise, Finish, Help, TaskBoard, Pause, Collider,
/// Fail, Loading) and true in all others. CanDragScreen answers true only in InGame.
/// </summary>
public enum NGUI_EGameState 
{
    InGame,        //进行游戏
    Cruise,        //巡游面板
    Finish,        //过关面板
    Help,          //帮助面板
    Record,        //记录面板
    Setting,       //设置面板
    Select,        //选关卡模式面板
    Prestige,      //奖励面板
    Tuorial,       //过关教程
    ToState,       //移动状态面板
    TaskBoard,     //任务提示面板
    Model,         //模型展示面板
    Pause,         //暂停面板
    Way,           //摩托车列表面板
    Loading,       //自定义Loading面板
    Collider,      //碰撞复活面板
    Fail,          //失败面板
    Award,         //奖励面板
    InBackGround,  //程序在后台运行
    InVedio,       //正在播放视频
    Cover,         //封面面板
    Task,          //选关卡面板
    Garage,        //车库面板
    Hint           //提示图片
}

public static class NGUI_GameState  
{
    /// <summary>
    /// Starts as InGame until a scene or panel sets another state.
    /// </summary>
    public static NGUI_EGameState m_gameState = NGUI_EGameState.InGame;
    
    public static bool CanPlaySound()
    {
        if(m_gameState == NGUI_EGameState.Cruise ||
            m_gameState == NGUI_EGameState.Finish ||
            m_gameState == NGUI_EGameState.Help ||
            m_gameState == NGUI_EGameState.TaskBoard ||
            m_gameState == NGUI_EGameState.Pause ||
            m_gameState == NGUI_EGameState.Collider ||
            m_gameState == NGUI_EGameState.Fail ||
            m_gameState == NGUI_EGameState.Loading)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Every state except InGame, including Pause and InVedio, blocks screen dragging.
    /// </summary>
    public static bool CanDragScreen()
    {
        if(m_gameState == NGUI_EGameState.InGame)
        {
            return true;
        }
        return false;
    }
}
