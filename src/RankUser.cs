/*
 * Plain data for one ranked player: rank, name, score and location.
 */
using UnityEngine;

public class RankUser
{
    public int rank;
    public string name;
    public int score;
    public string country;
    public string province;
    public string city;
}
