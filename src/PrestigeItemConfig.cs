/*
 * Supplies the English and Chinese description and reward text for each prestige entry, and orders
 * the prestige list. Each language table is a Hashtable built on first read that maps an EPrestige
 * to a pair of description and reward label. GetPrestigeItem picks the table from
 * GameConfig.m_gameLanguage. SortAll installs MyOwnSort on the prestige grid and repositions it,
 * so entries order first by their show value and then by score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PrestigeItemConfig : MonoSingleton<PrestigeItemConfig>
{

    /// <summary>
    /// Null until m_prestigeItemConfigCN first builds it.
    /// </summary>
    private Hashtable prestigeItemConfigCN;

    /// <summary>
    /// Null until m_prestigeItemConfigEN first builds it.
    /// </summary>
    private Hashtable prestigeItemConfigEN;

    // Use this for initialization
    void Start()
    {
        // Passes the call to the MonoSingleton base so its own start-up still runs.
        base.Start();
    }

    /// <summary>
    /// Comparison used by UIGrid, where a negative result puts x before y. Entries with a higher
    /// GetPrestigeIsShow value come first. With equal show values, the lower score comes first:
    /// labels reading 20 and 50 give 20 − 50 = −30, so x leads.
    /// </summary>
    public static int MyOwnSort(Transform x, Transform y)
    {
        var itemX = x.GetComponentInChildren<PrestigeItem>();
        var itemY = y.GetComponentInChildren<PrestigeItem>();

        // int.Parse throws FormatException if a label's text is not an integer, and each transform
        // must have a PrestigeItem in its children.
        int nScoreX = int.Parse(itemX.m_score.GetComponent<UILabel>().text);
        int nScoreY = int.Parse(itemY.m_score.GetComponent<UILabel>().text);

        if (MonoSingleton<PrestigeIsShow>.instance.GetPrestigeIsShow(itemX.m_index) > MonoSingleton<PrestigeIsShow>.instance.GetPrestigeIsShow(itemY.m_index))
        {
            return -1;
        }
        else if (MonoSingleton<PrestigeIsShow>.instance.GetPrestigeIsShow(itemX.m_index) < MonoSingleton<PrestigeIsShow>.instance.GetPrestigeIsShow(itemY.m_index))
        {
            return 1;
        }

        return nScoreX - nScoreY;
    }
    public void SortAll()
    {
        // The custom comparer is assigned before Reposition, which is the call that arranges the
        // children, so the first layout already uses this order.
        MonoSingleton<NGUI_Prestige>.instance.m_uiGrid.GetComponent<UIGrid>().onCustomSort = MyOwnSort;
        MonoSingleton<NGUI_Prestige>.instance.m_uiGrid.GetComponent<UIGrid>().enabled = true;
        MonoSingleton<NGUI_Prestige>.instance.m_uiGrid.GetComponent<UIGrid>().Reposition();
    }

    void Awake()
    {
        // Passes the call to the base class so the singleton's own Awake still runs.
        base.Awake();
    }

    void OnGUI()
    {

    }
    /// <summary>
    /// Built once on first read and reused afterwards. Hashtable.Add throws ArgumentException on a
    /// repeated key, so each EPrestige can appear only once here. The pair's Key is the description
    /// and its Value the reward label.
    /// </summary>
    public Hashtable m_prestigeItemConfigEN
    {
        get
        {
            if (prestigeItemConfigEN == null)
            {
                prestigeItemConfigEN = new Hashtable();
                prestigeItemConfigEN.Add(EPrestige.Complete10, new KeyValuePair<string, string>("10 levels completed.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Complete100, new KeyValuePair<string, string>("100 levels completed.", "+50"));
                prestigeItemConfigEN.Add(EPrestige.Complete20, new KeyValuePair<string, string>("20 levels completed.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.Complete5, new KeyValuePair<string, string>("5 levels completed.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Complete50, new KeyValuePair<string, string>("50 levels completed.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.CompleteAll, new KeyValuePair<string, string>("Passed all levels.", "+50"));
                prestigeItemConfigEN.Add(EPrestige.Dig10, new KeyValuePair<string, string>("Excavated 10 cubic meters of clay.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.Dig20, new KeyValuePair<string, string>("Excavated 20 cubic meters of clay.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.Dig3, new KeyValuePair<string, string>("Excavated 3 cubic meters of clay.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Dig5, new KeyValuePair<string, string>("Excavated 5 cubic meters of clay.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Dig50, new KeyValuePair<string, string>("Excavated 50 cubic meters of clay.", "+50"));
                prestigeItemConfigEN.Add(EPrestige.Dig500, new KeyValuePair<string, string>("Excavated 500 cubic meters of clay.", "+50"));
                // Completed by GameSave.goldNum once the balance goes above 100000.
                prestigeItemConfigEN.Add(EPrestige.Gold100000, new KeyValuePair<string, string>("Won 100000 coins.", "+100"));
                prestigeItemConfigEN.Add(EPrestige.Move100, new KeyValuePair<string, string>("Moved 100 meters.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Move1000, new KeyValuePair<string, string>("Moved 1000 meters.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.Move2000, new KeyValuePair<string, string>("Moved 2000 meters.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.Move500, new KeyValuePair<string, string>("Moved 500 meters.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Move5000, new KeyValuePair<string, string>("Moved 5000 meters.", "+50"));
                prestigeItemConfigEN.Add(EPrestige.Move50000, new KeyValuePair<string, string>("Moved 50000 meters.", "+50"));
                prestigeItemConfigEN.Add(EPrestige.Stars80, new KeyValuePair<string, string>("Gained 80 stars.", "+50"));
                // The Time entries match the second thresholds in GameSave.SaveGameData, from 600
                // for 10 minutes up to 180000 for 50 hours.
                prestigeItemConfigEN.Add(EPrestige.Time10m, new KeyValuePair<string, string>("Played 10 minutes.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Time1h, new KeyValuePair<string, string>("Played 1 hours.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.Time2h, new KeyValuePair<string, string>("Played 2 hours.", "+30"));
                prestigeItemConfigEN.Add(EPrestige.Time30m, new KeyValuePair<string, string>("Played 30 minutes.", "+20"));
                prestigeItemConfigEN.Add(EPrestige.Time50h, new KeyValuePair<string, string>("Played 50 hours.", "+100"));
                prestigeItemConfigEN.Add(EPrestige.Time5h, new KeyValuePair<string, string>("Played 5 hours.", "+50"));
            }
            return prestigeItemConfigEN;
        }
    }
    /// <summary>
    /// Holds the same 26 keys with the same reward labels as the English table, so a new prestige
    /// needs an entry in both tables to show text in each language.
    /// </summary>
    public Hashtable m_prestigeItemConfigCN
    {
        get
        {
            if (prestigeItemConfigCN == null)
            {
                prestigeItemConfigCN = new Hashtable();
                prestigeItemConfigCN.Add(EPrestige.Complete10, new KeyValuePair<string, string>("完成10次关卡。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Complete100, new KeyValuePair<string, string>("完成100次关卡。", "+50"));
                prestigeItemConfigCN.Add(EPrestige.Complete20, new KeyValuePair<string, string>("完成20次关卡。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.Complete5, new KeyValuePair<string, string>("完成5次关卡。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Complete50, new KeyValuePair<string, string>("完成50次关卡。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.CompleteAll, new KeyValuePair<string, string>("完成所有关卡。", "+50"));
                prestigeItemConfigCN.Add(EPrestige.Dig10, new KeyValuePair<string, string>("挖掘10方泥土。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.Dig20, new KeyValuePair<string, string>("挖掘20方泥土。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.Dig3, new KeyValuePair<string, string>("挖掘3方泥土。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Dig5, new KeyValuePair<string, string>("挖掘5方泥土。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Dig50, new KeyValuePair<string, string>("挖掘50方泥土。", "+50"));
                prestigeItemConfigCN.Add(EPrestige.Dig500, new KeyValuePair<string, string>("挖掘500方泥土。", "+50"));
                prestigeItemConfigCN.Add(EPrestige.Gold100000, new KeyValuePair<string, string>("获得100000金币。", "+100"));
                prestigeItemConfigCN.Add(EPrestige.Move100, new KeyValuePair<string, string>("移动距离达到100M。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Move1000, new KeyValuePair<string, string>("移动距离达到1000M。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.Move2000, new KeyValuePair<string, string>("移动距离达到2000M。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.Move500, new KeyValuePair<string, string>("移动距离达到500M。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Move5000, new KeyValuePair<string, string>("移动距离达到5000M。", "+50"));
                prestigeItemConfigCN.Add(EPrestige.Move50000, new KeyValuePair<string, string>("移动距离达到50000M。", "+50"));
                prestigeItemConfigCN.Add(EPrestige.Stars80, new KeyValuePair<string, string>("获得80颗星。", "+50"));
                prestigeItemConfigCN.Add(EPrestige.Time10m, new KeyValuePair<string, string>("游戏时间达到10分钟。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Time1h, new KeyValuePair<string, string>("游戏时间达到1小时。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.Time2h, new KeyValuePair<string, string>("游戏时间达到2小时。", "+30"));
                prestigeItemConfigCN.Add(EPrestige.Time30m, new KeyValuePair<string, string>("游戏时间达到30分钟。", "+20"));
                prestigeItemConfigCN.Add(EPrestige.Time50h, new KeyValuePair<string, string>("游戏时间达到50小时。", "+100"));
                prestigeItemConfigCN.Add(EPrestige.Time5h, new KeyValuePair<string, string>("游戏时间达到5小时。", "+50"));
            }
            return prestigeItemConfigCN;
        }
    }

    /// <summary>
    /// The Hashtable stores values as object, so the pair is unboxed with a cast.
    /// </summary>
    public KeyValuePair<string, string> GetPrestigeItem(EPrestige type)
    {
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            if (m_prestigeItemConfigCN.ContainsKey(type))
            {
                return (KeyValuePair<string, string>)m_prestigeItemConfigCN[type];
            }
        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            if (m_prestigeItemConfigEN.ContainsKey(type))
            {
                return (KeyValuePair<string, string>)m_prestigeItemConfigEN[type];
            }
        }

        // Reached for a language other than CN or EN, or for a type missing from the chosen table.
        // Callers then get a pair whose Key and Value are both null.
        return new KeyValuePair<string, string>(null, null);
    }
}
