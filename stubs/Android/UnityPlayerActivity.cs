// Stand-in for the game's Android activity (the native side of the LorveRo plug-in), reached as
// UnityPlayer.currentActivity. It answers as a plain device would: every call is recorded; ads
// load, show and close; more games are off; a purchase answers unpaid, unless a test has called
// PayNext(). Answers come back as the native side sends them, by message to the named GameObject
// on a later frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnityPlayerActivity : AndroidJavaObject
{
    public static readonly UnityPlayerActivity current = new UnityPlayerActivity();

    /// <summary>Every call made, as "name" or "name:arg,arg".</summary>
    public static readonly List<string> calls = new List<string>();
    static bool s_payNext;

    /// <summary>Makes the next purchase answer paid (for a test's own use).</summary>
    public static void PayNext() { s_payNext = true; }

    public override void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

    public override ReturnType Call<ReturnType>(string methodName, params object[] args)
    {
        calls.Add(args.Length == 0 ? methodName : methodName + ":" + string.Join(",", args));
        switch (methodName)
        {
            case "AD_initVedio":
            case "AD_initFullVedio":
            case "AD_haveVedio":
            case "AD_haveFullVedio":
            case "AD_initInsert":
            case "AD_haveInsert":
                return (ReturnType)(object)true;
            case "ShowMoreGame":
                return (ReturnType)(object)false;
            case "AD_playVedio":
                Reply.Send("XQVedio", "callback_Success", "");
                break;
            case "AD_showInsert":
                Reply.Send("XQFullVedio", "callback_finish", "");
                Reply.Send("XQInsert", "callback_finish", "");
                break;
            case "Pay_payGold":
            case "Pay_pay":
                string target = methodName == "Pay_payGold" ? "PayManager" : "XQPayManager";
                if (s_payNext) Reply.Send(target, "callback_payScuccess", args[0].ToString());
                else Reply.Send(target, "callback_payFail", "");
                s_payNext = false;
                break;
        }
        return default(ReturnType);
    }

    /// <summary>Delivers the activity's answers on the next frame, as UnitySendMessage does.</summary>
    class Reply : MonoBehaviour
    {
        static Reply s_reply;
        readonly List<string[]> m_queue = new List<string[]>();

        public static void Send(string gameObjectName, string methodName, string message)
        {
            if (!s_reply)
            {
                s_reply = new GameObject("UnityPlayerActivity").AddComponent<Reply>();
                DontDestroyOnLoad(s_reply);
            }
            s_reply.m_queue.Add(new[] { gameObjectName, methodName, message });
        }

        void Update()
        {
            var queue = m_queue.ToList();
            m_queue.Clear();
            foreach (string[] reply in queue)
            {
                GameObject go = GameObject.Find(reply[0]);
                if (go) go.SendMessage(reply[1], reply[2], SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
