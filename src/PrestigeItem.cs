/*
 * Builds one row of the prestige list. create clones a prefab under a parent, names it from the
 * index and resets its scale. It then fills the row through init or initEN, which look up a label
 * and score pair by the index cast to EPrestige and a completion flag by the same index.
 * UpdatePrestigeItem sets the sprites and text and colours the row yellow when completed or white
 * when not.
 */
using System.Collections.Generic;
using UnityEngine;
using StarMath;

public class PrestigeItem : MonoBehaviour
{
    public GameObject m_background;

    public GameObject m_icon;                       //验收勾

    public GameObject m_score;
    public GameObject m_label;

    public int m_index;

    #region BoardObjectEvent
   
    public static PrestigeItem create(Transform parentTrans,GameObject prefab,int index)
    {
        GameObject obj = GameObject.Instantiate(prefab);
        obj.SetActive(true);
        obj.name = "task"+index;
        // Assigning transform.parent keeps the world scale, so the local scale is reset to 1 to
        // match the parent.
        obj.transform.parent = parentTrans;
        obj.transform.localScale = new Vector3(1, 1, 1);

        // Requires the prefab to carry a PrestigeItem component.
        PrestigeItem item = obj.GetComponent<PrestigeItem>();

        // For a language other than CN or EN, the row keeps the prefab's content and m_index stays
        // unset.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            item.init(obj, index);
        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            item.initEN(obj, index);
        }

        return item;
    }
    #endregion

    public void initEN(GameObject prestigeItemObj, int index)
    {
        this.m_index = index;
		// The pair's Key becomes the label and its Value becomes the score.
		KeyValuePair<string,string> itemPair = MonoSingleton<PrestigeItemConfig>.instance.GetPrestigeItem((EPrestige)index);

        // Only a flag of exactly 1 counts as completed; any other value shows the row as not
        // received.
        UpdatePrestigeItem("Prestige-frame", itemPair.Value, itemPair.Key, MonoSingleton<PrestigeIsShow>.instance.GetPrestigeIsShow(index) == 1);
    }

    public void init(GameObject prestigeItemObj, int index)
    {
        this.m_index = index;
		KeyValuePair<string,string> itemPair = MonoSingleton<PrestigeItemConfig>.instance.GetPrestigeItem((EPrestige)index);
        // Identical to initEN, so both languages fill the row the same way.
        UpdatePrestigeItem("Prestige-frame", itemPair.Value, itemPair.Key, MonoSingleton<PrestigeIsShow>.instance.GetPrestigeIsShow(index) == 1);
    }


    public void UpdatePrestigeItem(string background, string score, string label,bool isCompleted)
    {
        // The tick sprite is picked from the same flag that sets the text colour below.
        string icon = isCompleted ? "Prestige-Received" : "Prestige-NotReceived";
        m_background.GetComponent<UISprite>().spriteName = background;
        m_label.GetComponent<UILabel>().text = label;
        m_icon.GetComponent<UISprite>().spriteName = icon;
        m_score.GetComponent<UILabel>().text = score;

        if (isCompleted)
        {
            m_label.GetComponent<UILabel>().color = Color.yellow;
            m_score.GetComponent<UILabel>().color = Color.yellow;
        }
        else
        {
            m_label.GetComponent<UILabel>().color = Color.white;
            m_score.GetComponent<UILabel>().color = Color.white;
        }

    }

    private void OnClick()
    {
        
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
