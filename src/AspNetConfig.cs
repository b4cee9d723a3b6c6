using UnityEngine;

/// <summary>
/// Builds the server addresses. Every AspNetConnect query string is appended to aspURL.
/// </summary>
public class AspNetConfig
{
    //database url
    private const string urlHeader = "http://game.example";
    private const string urlPort = "8001";
    // The setting LEADERBOARD_URL (e.g. http://127.0.0.1:8001, the server stand-in on this machine)
    // takes the place of urlHeader and urlPort; unset, the address above stays.
    private static string urlSetting { get { return System.Environment.GetEnvironmentVariable("LEADERBOARD_URL"); } }

    //asp config
    private const string aspName = "default.aspx";
    private const string projectname = "Excavator";
    public const string adFolder = "ADConfig";

    public static string aspURL
    {
        get
        {
            return (urlSetting ?? urlHeader + ":" + urlPort) + "/" + aspName;
            
        }
    }

    public const string insertType = "insert";
    public const string insertXML = "configInsert.xml";
    public static string insertURL
    {
        get
        {
            // Unlike aspURL, this path has no port in it (but the setting's, when set).
            return (urlSetting ?? urlHeader) + "/" + projectname + "/" + adFolder + "/" + insertType;
        }
    }
}
