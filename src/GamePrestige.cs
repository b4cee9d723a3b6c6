/*
 * Keeps running totals for milestone awards and grants each milestone through a once-only flag.
 * UpdateData adds the payload to a total kept on GameSave. It then calls CompletePrestige for the
 * one band the new total falls in, and reports the total against every threshold to
 * IOS_GameCenter. CompletePrestige awards only while PrestigeIsShow reads 0 for that EPrestige
 * value: it shows the popup, adds the configured points to PrestigeScore, sets the flag and saves.
 * The component is kept across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Payload for UpdateData: m_category picks the branch, m_distance feeds the MoveDistance total and
/// m_amount feeds the WaTuHowMuch total.
/// </summary>
public class PrestigeData
{
    public PrestigeCategory m_category;
    public float m_distance;
    public float m_amount;
    public PrestigeData()
    {
        // Starting at None with zeros means an unfilled payload reaches the None case in
        // UpdateData and changes nothing.
        Clear();
    }
    public void Clear()
    {
        m_category = PrestigeCategory.None;
        m_distance = 0f;
        m_amount = 0f;
    }
}

public class GamePrestige : MonoSingleton<GamePrestige>
{
    public GamePrestige()
    {
    }
    public void UpdateData(PrestigeData data)
    {
        // Only MoveDistance and WaTuHowMuch change state; every other category breaks without side
        // effects.
        switch(data.m_category)
        {
            case PrestigeCategory.CompleteScene:
                break;
            case PrestigeCategory.CompleteSceneAll:
                break;
            case PrestigeCategory.GameTime:
                break;
            case PrestigeCategory.GetStars80:
                break;
            case PrestigeCategory.Gold:
                break;
            case PrestigeCategory.MoveDistance:
                GameSave.instance.mGameData.nMoveDistance += data.m_distance;
                // The bands are half-open and disjoint, so only the band holding the new total is
                // passed to CompletePrestige. A total going from 480 to 520 calls only Move500,
                // and a jump from 90 to 600 also calls only Move500.
                if (GameSave.instance.mGameData.nMoveDistance >= 100 && GameSave.instance.mGameData.nMoveDistance < 500)
                    CompletePrestige(PrestigeCategory.MoveDistance, EPrestige.Move100);
                if (GameSave.instance.mGameData.nMoveDistance >= 500 && GameSave.instance.mGameData.nMoveDistance < 1000)
                    CompletePrestige(PrestigeCategory.MoveDistance, EPrestige.Move500);
                if (GameSave.instance.mGameData.nMoveDistance >= 1000 && GameSave.instance.mGameData.nMoveDistance < 2000)
                    CompletePrestige(PrestigeCategory.MoveDistance, EPrestige.Move1000);
                if (GameSave.instance.mGameData.nMoveDistance >= 2000 && GameSave.instance.mGameData.nMoveDistance < 5000)
                    CompletePrestige(PrestigeCategory.MoveDistance, EPrestige.Move2000);
                if (GameSave.instance.mGameData.nMoveDistance >= 5000 && GameSave.instance.mGameData.nMoveDistance < 50000)
                    CompletePrestige(PrestigeCategory.MoveDistance, EPrestige.Move5000);
                if (GameSave.instance.mGameData.nMoveDistance >= 50000)
                    CompletePrestige(PrestigeCategory.MoveDistance, EPrestige.Move50000);
                // All six thresholds are reported on every update, each with the current total,
                // its threshold and its id, whatever band matched above.
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.mGameData.nMoveDistance, 100, EPrestige.Move100);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.mGameData.nMoveDistance, 500, EPrestige.Move500);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.mGameData.nMoveDistance, 1000, EPrestige.Move1000);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.mGameData.nMoveDistance, 2000, EPrestige.Move2000);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.mGameData.nMoveDistance, 5000, EPrestige.Move5000);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.mGameData.nMoveDistance, 50000, EPrestige.Move50000);
                break;
            case PrestigeCategory.None:
                break;
            case PrestigeCategory.WaTuHowMuch:
                // Same scheme with thresholds 3, 5, 10, 20, 50 and 500. Fractional amounts
                // accumulate, so 2.5 plus 0.5 reaches 3 and calls Dig3.
                GameSave.instance.waTuAmount += data.m_amount;
                if(GameSave.instance.waTuAmount >= 3 && GameSave.instance.waTuAmount < 5)
                    CompletePrestige(PrestigeCategory.WaTuHowMuch, EPrestige.Dig3);
                if (GameSave.instance.waTuAmount >= 5 && GameSave.instance.waTuAmount < 10)
                    CompletePrestige(PrestigeCategory.WaTuHowMuch, EPrestige.Dig5);
                if (GameSave.instance.waTuAmount >= 10 && GameSave.instance.waTuAmount < 20)
                    CompletePrestige(PrestigeCategory.WaTuHowMuch, EPrestige.Dig10);
                if (GameSave.instance.waTuAmount >= 20 && GameSave.instance.waTuAmount < 50)
                    CompletePrestige(PrestigeCategory.WaTuHowMuch, EPrestige.Dig20);
                if (GameSave.instance.waTuAmount >= 50 && GameSave.instance.waTuAmount < 500)
                    CompletePrestige(PrestigeCategory.WaTuHowMuch, EPrestige.Dig50);
                if (GameSave.instance.waTuAmount >= 500)
                    CompletePrestige(PrestigeCategory.WaTuHowMuch, EPrestige.Dig500);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.waTuAmount, 3, EPrestige.Dig3);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.waTuAmount, 5, EPrestige.Dig5);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.waTuAmount, 10, EPrestige.Dig10);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.waTuAmount, 20, EPrestige.Dig20);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.waTuAmount, 50, EPrestige.Dig50);
                LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.waTuAmount, 500, EPrestige.Dig500);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// A flag other than 0 makes this a no-op. The flag is set to 1 right after scoring, so later
    /// calls with the same id add no points.
    /// </summary>
    public void CompletePrestige(PrestigeCategory type, EPrestige prestigeType)
    {
        if (MonoSingleton<PrestigeIsShow>.instance.GetPrestigeIsShow((int)prestigeType) == 0)
        {
            // The item's Key and Value are both shown, and Value is also the point award, so it
            // must parse as an integer string for int.Parse.
            KeyValuePair<string, string> item = MonoSingleton<PrestigeItemConfig>.instance.GetPrestigeItem(prestigeType);
            MonoSingleton<GameUI_Prestige>.instance.ShowPrestige(item.Key, item.Value);
            int points = int.Parse(item.Value);
            PrestigeScore.SetPrestigeScore(PrestigeScore.GetPrestigeScore() + points);
            MonoSingleton<PrestigeIsShow>.instance.SetPrestigeIsShow((int)prestigeType, 1);
            GameSave.instance.SaveGameData();
        }
    }

    void Awake()
    {
        base.Awake();
        // DontDestroyOnLoad lets later scenes reach this same instance through the singleton.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        base.Start();
    }


    void Update()
    {

    }
    void FixedUpdate()
    {

    }
}
