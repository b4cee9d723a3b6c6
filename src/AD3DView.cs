/*
 * Cycles a renderer's main texture through a fixed list and detects single-finger taps on this
 * object during play. Awake hides the renderer when the list is empty and builds the layer mask
 * that later raycasts use.
 */
using UnityEngine;

public class AD3DView : MonoBehaviour 
{
	public Texture2D[] curTexs;
	
	private LayerMask mask;
	
	void Awake () 
	{
		if(curTexs.Length == 0)
		{
			gameObject.GetComponent<Renderer>().enabled = false;
		}
		// Shifting 1 by the layer index gives a one-bit mask, so GetPickedGameObject only hits
		// colliders on that layer.
		mask = 1 << LayerMask.NameToLayer("3DADs");
	}
	
	public void updateTexture() 
	{
		resetTexture();
		if (gameObject.GetComponent<Renderer>().enabled && !(curTexs.Length == 0))
		{
			// The current texture's position in curTexs is found, then advanced with wrap-around;
			// with three textures, index 2 becomes 0. A texture not in the list leaves the
			// material as it is.
			int nCurIndex = -1;
			for(int i=0;i<curTexs.Length;i++)
			{
				if(gameObject.GetComponent<Renderer>().material.mainTexture == curTexs[i])
				{
					nCurIndex = i;
					break;
				}
			}
			if(nCurIndex == -1)
			{
				return;
			}
			nCurIndex++;
			if(nCurIndex >= curTexs.Length)
			{
				nCurIndex = 0;
			}
			gameObject.GetComponent<Renderer>().material.mainTexture = curTexs[nCurIndex];
		}
	}
	public void resetTexture()
	{
	}
	
	Vector2 touchStartPos;
	float touchStartTime;
	void Update()
	{
		if(NGUI_GameState.m_gameState != NGUI_EGameState.InGame)
		{
			return;
		}
		// A tap must end within 0.7 seconds of starting, move less than 5 pixels on each axis and
		// raycast onto this object; a 4-pixel drift still counts, a 6-pixel one does not.
		if(Input.touchCount==1)
		{
			if (Input.GetTouch (0).phase == TouchPhase.Began) 
			{
				touchStartTime = Time.time;
				touchStartPos = Input.GetTouch(0).position;
			}
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				//按压时间小于0.7秒
				if((Time.time - touchStartTime)<0.7f)
				{
					if(Mathf.Abs(Input.mousePosition.x - touchStartPos.x) < 5)
					{
						if(Mathf.Abs(Input.mousePosition.y - touchStartPos.y) < 5)
						{
							GameObject picked = GetPickedGameObject(Input.mousePosition);
							if(picked == gameObject)
							{
								OnClick();
							}
						}
					}
				}
			}
		}
	}
	
	
	private GameObject GetPickedGameObject(Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,float.MaxValue,mask))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
	
	void OnClick()
	{
	}
}
