/*
 * Passes Player-layer trigger events on this target to the GameManager on the object named Main.
 * When a collider named car_body enters, the manager first gets the chance to complete the
 * move-to-point task. If the manager then reports the point reached, this object and every object
 * in others are hidden.
 */
using UnityEngine;

public class TargetPosition : MonoBehaviour {

	private GameManager _gameManager;
	public GameObject[] others;

	// Use this for initialization
	void Start () {
		_gameManager = GameObject.Find("Main").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter( Collider other )
	{
		if( other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player") && other.transform.name == "car_body" )
		{
			_gameManager.TargetPositionOnTirggerEnter();
			// This is also true when no move task is armed, so in that case the target hides on
			// its first entry.
			if( _gameManager.GetIsMoveToPoint )
			{
				foreach( GameObject sample in others )
				{
					sample.SetActive( false );
				}
				gameObject.SetActive( false );
			}
		}
	}

	void OnTriggerStay( Collider other )
	{
		if( other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player") )
		{
			_gameManager.TargetPositionOnTirggerStay();
		}
	}

	void OnTriggerExit( Collider other )
	{
		if( other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player") )
		{
			_gameManager.TargetPositionOnTirggerExit();
		}
	}
}
