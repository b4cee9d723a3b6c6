/*
 * Holds one leaderboard row's sprites and labels, and LeaderboardPanel writes each row's index
 * label.
 */
using UnityEngine;

public class ALeaderboard : MonoBehaviour
{
    public UISprite _SpriteBG;
    public UILabel _LabelIndex;
    public UILabel _LabelName;
    public UILabel _LabelScore;
    public UILabel _LabelLoc;


    public UISprite _SpriteLoc;
    public UISprite _SpriteIndex;

}
