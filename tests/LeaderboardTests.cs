// The leaderboard client (AspNetConnect, XQADNet through the BestHTTP stand-in) against the server
// stand-in that LEADERBOARD_URL names (see Play). And XQADFile.
using System;
using System.Threading;
using BestHTTP;
using LitJson;
using LorveRo;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
    /// <summary>Sends, then steps frames until the callback ran; it must run on this (the main) thread.</summary>
    static HTTPResponse Answer(Action<OnRequestFinishedDelegate> send)
    {
        HTTPResponse answer = null;
        // Stays 0 until the callback runs, because managed thread ids start at 1. It both ends the
        // wait loop and records which thread ran the callback.
        int thread = 0;
        send((request, response) => { answer = response; thread = Environment.CurrentManagedThreadId; });
        // Each pass steps one frame and then sleeps 10 ms, so the wait gives up after 500 frames,
        // about five seconds plus frame time. If the callback never ran, thread stays 0 and the
        // assert below fails.
        for (int i = 0; i < 500 && thread == 0; i++) { Engine.Step(); Thread.Sleep(10); }
        Assert.Equal(Environment.CurrentManagedThreadId, thread);
        // Null when the request got no response at all, as the server-down cases expect.
        return answer;
    }

    static JsonData Json(HTTPResponse response)
    {
        // A failed request fails the test, with the response body as the assert message.
        Assert.True(response.IsSuccess, response.DataAsText);
        return JsonMapper.ToObject(response.DataAsText);
    }

    [Fact]
    public void TwoPlayersLevelScoresRankAgainstEachOtherAndAnswersComeOnTheMainThread()
    {
        Play.Boot();
        AspNetConnect connect = AspNetConnect.instance;
        // A random level id of 100 or more keeps this run's scores apart from those that earlier
        // runs left on the server.
        string level = new System.Random().Next(100, int.MaxValue).ToString();
        string a = Json(Answer(cb => connect.GenerateUser("en", cb)))["id"].ToString();
        string b = Json(Answer(cb => connect.GenerateUser("cn", cb)))["id"].ToString();
        // Player a is alone on the fresh level, so rank 1.
        Assert.Equal(1, (int)Json(Answer(cb => connect.UpdateScoreOfLevel(a, level, "500", cb)))["rank"]);
        // Player b's 900 beats a's 500, so b also posts at rank 1.
        Assert.Equal(1, (int)Json(Answer(cb => connect.UpdateScoreOfLevel(b, level, "900", cb)))["rank"]);
        // Posts a lower score for a. The query below expects a's best score of 500 to be kept, now
        // ranked second behind b's 900.
        Json(Answer(cb => connect.UpdateScoreOfLevel(a, level, "100", cb)));
        JsonData rank = Json(Answer(cb => connect.RankOfLevel(a, level, cb)));
        Assert.Equal(2, (int)rank["rank"]);
        Assert.Equal(500, (int)rank["score"]);
    }

    [Fact]
    public void ANewNameIsKeptAsTyped()
    {
        Play.Boot();
        string id = Json(Answer(cb => AspNetConnect.instance.GenerateUser("en", cb)))["id"].ToString();
        // The ampersand, spaces and plus must survive the round trip unaltered.
        Assert.Equal("Tom & Jerry+1", (string)Json(Answer(cb => AspNetConnect.instance.ModifyName(id, "Tom & Jerry+1", cb)))["name"]);
    }

    [Fact]
    public void UnknownUserOrActionIsAnErrorAnswerAndAServerDownAnswersNull()
    {
        Play.Boot();
        HTTPResponse unknownUser = Answer(cb => AspNetConnect.instance.CheckUser("0", cb));
        // An id the server does not know answers 404, with a JSON body that carries the error
        // text.
        Assert.Equal(404, unknownUser.StatusCode);
        Assert.Equal("unknown user", (string)JsonMapper.ToObject(unknownUser.DataAsText)["error"]);
        // An Action the server does not know answers 400.
        Assert.Equal(400, Answer(cb => XQADNet.instance.SendHttp(AspNetConfig.aspURL + "?Action=none&ID=1", cb)).StatusCode);
        string url = Environment.GetEnvironmentVariable("LEADERBOARD_URL");
        // Port 1 on the local host is expected to refuse the connection, so the callback gets a
        // null response. The finally block restores the address for later tests.
        Environment.SetEnvironmentVariable("LEADERBOARD_URL", "http://127.0.0.1:1");
        try { Assert.Null(Answer(cb => AspNetConnect.instance.CheckUser("1", cb))); }
        finally { Environment.SetEnvironmentVariable("LEADERBOARD_URL", url); }
    }

    [Fact]
    public void XQADFileReadsBackTheFileItCached()
    {
        Play.Boot();
        XQADFile.instance.createFile(AspNetConfig.adFolder, AspNetConfig.insertType, "<insert/>");
        Assert.True(XQADFile.instance.haveFile(AspNetConfig.adFolder, AspNetConfig.insertType));
        Assert.Equal("<insert/>", XQADFile.instance.loadFile(AspNetConfig.adFolder, AspNetConfig.insertType).text);
    }

    [Fact]
    public void FinishingALevelPostsItsBestScoreAndTheBoardShowsTheRankUnlessTheServerIsDown()
    {
        string url = Environment.GetEnvironmentVariable("LEADERBOARD_URL");
        try
        {
            foreach (bool up in new[] { true, false })
            {
                // The first pass runs against a freshly started server, the second against an
                // unreachable address.
                Environment.SetEnvironmentVariable("LEADERBOARD_URL", up ? Play.StartServer() : "http://127.0.0.1:1");
                LevelTests.ChooseFirstLevel();
                if (up)
                {
                    // Another player already holds a better score on Normal level 1 (server level 0).
                    string other = Json(Answer(cb => AspNetConnect.instance.GenerateUser("en", cb)))["id"].ToString();
                    Json(Answer(cb => AspNetConnect.instance.UpdateScoreOfLevel(other, "0", "1000000", cb)));
                }
                LevelTests.Begin();
                LevelTests.Drive(1);
                Play.Until(() => GameUI_Finish.instance != null && GameUI_Finish.instance.m_finishMgr.activeSelf, 600);
                // While the server is up, waits up to 300 frames for the rank to arrive.
                // getRankOfLevel gives int.MaxValue while no rank is known.
                for (int i = 0; i < 300 && up && AspNetSave.instance.getRankOfLevel(EPlayerType.Normal, 0) == int.MaxValue; i++) { Engine.Step(); Thread.Sleep(10); }
                Play.Click(GameUI_Finish.instance.m_finishOK);
                LevelTests.Reach("MainScene");
                Play.Frames(2);
                var level1 = (TaskButton)NGUI_Task.instance.m_middleTaskButtons[0];
                // When up, the other player's 1000000 outranks this run, so the label reads rank
                // 2. When down, no rank ever arrives and the label stays empty.
                Assert.Equal(up ? "Rank: 2" : "", level1.m_rank.GetComponent<UILabel>().text);
                // The user id stays 0 when the server cannot be reached.
                Assert.Equal(up, AspNetSave.instance.userID != 0);
                // The level's score is kept locally in both passes.
                Assert.True(AspNetSave.instance.getScoreOfLevel(EPlayerType.Normal, 0) > 0);
            }
        }
        finally { Environment.SetEnvironmentVariable("LEADERBOARD_URL", url); }
    }
}
