/*
 * Fills the player's own leaderboard line; updateLine sets the name, the rank as No.N and the
 * score, and leaves the location label and sprites unchanged.
 */
using UnityEngine;

public class MyLeaderboard : MonoBehaviour
{
    public UILabel _LabelIndex;
    public UILabel _LabelName;
    public UILabel _LabelScore;
    public UILabel _LabelLoc;


    public UISprite _SpriteLoc;


    public void updateLine(LeaderboardPanel.PlayerData mydata)
    {
        _LabelName.text = mydata.name;
        _LabelIndex.text = "No." + mydata.rank;
        _LabelScore.text = "" + mydata.score;
    }

    private static string _NormalBG = "Num";
    private static string _MyBG = "NumMy";
}
