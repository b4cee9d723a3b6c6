using UnityEngine;

/// <summary>
/// Builds the server addresses. Every AspNetConnect query string is appended to aspURL.
/// </summary>
public class AspNetConfig
{
    //database url
    private const string urlHeader = "http://game.example";
    private const string urlPort = "8001";

    //asp config
    private const string aspName = "default.aspx";
    private const string projectname = "Excavator";
    public const string adFolder = "ADConfig";

    public static string aspURL
    {
        get
        {
            string url = urlHeader + ":" + urlPort + "/" + aspName;
            return url;
            
        }
    }

    public const string insertType = "insert";
    public const string insertXML = "configInsert.xml";
    public static string insertURL
    {
        get
        {
            // Unlike aspURL, this path has no port in it.
            string url = urlHeader + "/" + projectname + "/" + adFolder + "/" + insertType;
            return url;
        }
    }
}
