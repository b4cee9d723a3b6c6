using UnityEngine;

public class PageNumMgr : MonoBehaviour 
{

	public UISprite[] m_PageItems;

	private int m_current;
	
	void Awake () {
	    // -1 forces the first SetPageOn to apply the sprites even for page 0.
	    m_current =	-1;
		SetPageOn(0);
	}
	
	/// <summary>
	/// Clamps page into the range of page items. Repeat calls for the current page return early, so
	/// calling this every frame is cheap.
	/// </summary>
	public void SetPageOn(int page){
		if(page < 0)
			page = 0;
		
		if(page > m_PageItems.Length -1)
			page = m_PageItems.Length -1;
		
		if(m_current == page)
			return;
		
		m_current = page;
		
		for(int i = 0;i < m_PageItems.Length;i ++){
			if(m_current == i){
				m_PageItems[i].spriteName = "page-on";
			}else{
				m_PageItems[i].spriteName = "page-off";
			}
		}
	}
}
