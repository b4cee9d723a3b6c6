/*
 * Holds per-level gold parameters and turns a finish time into coins. m_levelConfig is indexed
 * [player type, level], with 3 rows of 16 entries. GetGoldNum looks up the cell for the current
 * GameConfig.nPlayerType and GameConfig.nLevel and computes nTime / actualTime × nRatio × nScore,
 * so finishing faster pays more. GetRankScore scales that gold by 1.2.
 */
using UnityEngine;

public static class GoldConfig
{
    /// <summary>
    /// One level's parameters: nTime is the reference time in the unit of actualTime, nRatio a
    /// multiplier and nScore the base amount.
    /// </summary>
    public class LevelData
    {
        public float nTime;
        public float nRatio;
        public float nScore;

        public LevelData(float time, float ratio, float score)
        {
            this.nTime = time;
            this.nRatio = ratio;
            this.nScore = score;
        }
    }

    /// <summary>
    /// Each row must keep 16 entries to match the 16 levels GameSave tracks. In the third row every
    /// cell is (1, 1, 100), so gold there is just 100 / actualTime.
    /// </summary>
    public static LevelData[,] m_levelConfig =
    {
        {    //--law

                    new LevelData(20f, 0.2f, 100f),
                    new LevelData(30f, 0.4f, 100f),
                    new LevelData(40f, 0.8f, 100f),
                    new LevelData(40f, 0.8f, 100f),
                    new LevelData(80f, 1.1f, 100f),
                    new LevelData(80f, 1.2f, 100f),
                    new LevelData(60f, 1f, 100f),
                    new LevelData(185f, 1.6f, 100f),
                    new LevelData(80f, 1.1f, 100f),
                    new LevelData(255, 1.1f, 100f),
                    new LevelData(40f, 0.8f, 100f),
                    new LevelData(135f, 1.5f, 100f),
                    new LevelData(240f, 1.7f, 100f),
                    new LevelData(180f, 1.2f, 100f),
                    new LevelData(200f, 1.9f, 100f),
                    new LevelData(30f, 0.8f, 100f),
        },
        {
                    new LevelData(105f, 0.8f, 100f),
                    new LevelData(135f, 0.9f, 100f),
                    new LevelData(150f, 0.9f, 100f),
                    new LevelData(180f,1.1f, 100f),
                    new LevelData(120f, 0.9f, 100f),
                    new LevelData(250f, 1.5f, 100f),
                    new LevelData(150f, 1.2f, 100f),
                    new LevelData(350f, 2f, 100f),
                    new LevelData(330, 1.7f, 100f),
                    new LevelData(200f, 1.6f,100f),
                    new LevelData(125f, 1f, 100f),
                    new LevelData(360f, 1.7f,100f),
                    new LevelData(150f, 1.3f,100f),
                    new LevelData(335f, 1.8f,100f),
                    new LevelData(150f, 1.5f,100f),
                    new LevelData(235f,1.6f, 100f)
                },
        {
                    //-------------rank
                     new LevelData(1f, 1f, 100f),
                      new LevelData(1f, 1f, 100f),
                       new LevelData(1f, 1f, 100f),
                        new LevelData(1f, 1f, 100f),
                         new LevelData(1f, 1f, 100f),
                          new LevelData(1f, 1f, 100f),
                           new LevelData(1f, 1f, 100f),
                            new LevelData(1f, 1f, 100f),
                             new LevelData(1f, 1f, 100f),
                              new LevelData(1f, 1f, 100f),
                               new LevelData(1f, 1f, 100f),
                                new LevelData(1f, 1f, 100f),
                                 new LevelData(1, 1f, 100f),
                                  new LevelData(1f, 1f, 100f),
                                   new LevelData(1f, 1f, 100f),
                                    new LevelData(1f, 1f, 100f)}

    };
    /// <summary>
    /// Worked example: row 0, level 0 is (20, 0.2, 100). A time of 10 gives 20/10 × 0.2 × 100 = 40,
    /// and a time of 30 gives 13.33, truncated to 13.
    /// </summary>
    public static int GetGoldNum(float actualTime)
    {
        return (int)(m_levelConfig[(int)GameConfig.nPlayerType, GameConfig.nLevel].nTime / actualTime * m_levelConfig[(int)GameConfig.nPlayerType, GameConfig.nLevel].nRatio * m_levelConfig[(int)GameConfig.nPlayerType, GameConfig.nLevel].nScore);
    }

    public static int GetRankScore(float actualTime)
    {
        // Truncation happens twice: gold of 13 gives 15.6, which becomes 15.
        return (int)(GetGoldNum(actualTime) * 1.2f);
    }
}
