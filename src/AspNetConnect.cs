/*
 * Builds GET requests to the leaderboard server's ASP.NET page and sends them with BestHTTP. Each
 * public call starts from AspNetConfig.aspURL, appends an Action query value and its parameters,
 * and hands the URL to SendHttp, which passes the caller's delegate through as the request
 * callback. AspNetSave chains these calls: it generates a user if needed, posts a level score, and
 * then asks for that level's rank.
 */
using System;
using LitJson;
using BestHTTP;
using UnityEngine;

public class AspNetConnect
{
    /// <summary>
    /// Created on first use of instance and shared by all callers; it holds no other state.
    /// </summary>
    static AspNetConnect _instance = null;
    public static AspNetConnect instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AspNetConnect();
            }
            return _instance;
        }
    }

    public void SendHttp(string url, OnRequestFinishedDelegate CB)
    {

        // When the device reports no network, nothing is sent and CB is never called, so callers
        // get no callback at all.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        HTTPRequest request = new HTTPRequest(new Uri(url));
        request.MethodType = HTTPMethods.Get;
        request.DisableCache = false;
        request.IsKeepAlive = true;
        // TimeSpan(0, 1, 0) is hours, minutes and seconds, so the timeout is one minute.
        request.Timeout = new TimeSpan(0, 1, 0);
        request.Callback = CB;
        request.Send();
    }

    public void GenerateUser(string shortlanguage, OnRequestFinishedDelegate CB)
    {

        string url = AspNetConfig.aspURL;
        url += "?Action=generateuser";
        url = url + "&type=" + shortlanguage;
        SendHttp(url,CB);
    }

    public void CheckUser(string userid, OnRequestFinishedDelegate CB)
    {
        string url = AspNetConfig.aspURL;
        url += "?Action=check";
        url = url + "&id=" + userid;
        SendHttp(url,CB);
    }

    public void GenerateName(string userid, OnRequestFinishedDelegate CB)
    {
        string url = AspNetConfig.aspURL;
        // Unlike GenerateUser, which sends the type it is given, this call always sends cn.
        url += "?Action=generatename&type=cn";
        url = url + "&id=" + userid;
        SendHttp(url,CB);
    }

    public void RankOfGame(string id, string type, OnRequestFinishedDelegate CB)
    {
        string url = AspNetConfig.aspURL;
        // For example, id 42 and type 1 give ...?Action=rank_region&RankType=1&ID=42.
        url += "?Action=rank_region";
        url = url + "&RankType=" + type;
        url = url + "&ID=" + id;
        SendHttp(url,CB);
    }

    public void ModifyName(string id, string name, OnRequestFinishedDelegate CB)
    {
        string url = AspNetConfig.aspURL;
        url += "?Action=modifyname";
        // A name is user input, so unlike the values above it is escaped.
        url = url + "&UserName=" + Uri.EscapeDataString(name);
        url = url + "&ID=" + id;
        SendHttp(url,CB);
    }

    public void UpdateUser(string id, string country, string province, string city, string score, OnRequestFinishedDelegate CB)
    {
        string url = AspNetConfig.aspURL;
        url += "?Action=update";
        url = url + "&ID=" + id;
        url = url + "&Country=" + country;
        url = url + "&Province=" + province;
        url = url + "&City=" + city;
        url = url + "&Score=" + score;
        SendHttp(url,CB);
    }


    /// <summary>
    /// AspNetSave passes as level the combined number mode*16+level, so mode 1 and level 3 send
    /// level=19.
    /// </summary>
    public void RankOfLevel(string id, string level, OnRequestFinishedDelegate CB)
    {
        string url = AspNetConfig.aspURL;
        url += "?Action=getlevelrank";
        url = url + "&ID=" + id;
        url = url + "&level=" + level;
        SendHttp(url,CB);
    }

    public void UpdateScoreOfLevel(string id, string level, string score, OnRequestFinishedDelegate CB)
    {
        string url = AspNetConfig.aspURL;
        url += "?Action=setlevelscore";
        url = url + "&ID=" + id;
        url = url + "&level=" + level;
        url = url + "&score=" + score;
        SendHttp(url,CB);
    } 

    private string removeSpace(string strbase)
    {
        //去掉空格
        strbase = strbase.Replace(" ", string.Empty);
        return strbase;
    }
}
