/*
 * Records whether each of the two assigned car objects has entered this trigger. Each flag latches
 * true on its car's first entry and is never cleared. IsFinish is true only once both cars have
 * arrived, and the game manager polls it each frame through the static accessor.
 */
using UnityEngine;

public class DetectionCars : MonoBehaviour {	
	
	private static DetectionCars _detectionCars = null;

	// 2辆车
	public GameObject Car1;
	private bool Car1IsPut = false;

	public GameObject Car2;
	private bool Car2IsPut = false;

	void Awake()
	{
		_detectionCars = this;
	}

	public static DetectionCars Instance()
	{
		if( _detectionCars )
		{
			return _detectionCars;
		}
		return null;
	}

	void OnTriggerEnter( Collider other )
	{
		if( !Car1IsPut )
		{
			if( other.gameObject == Car1 )
			{
				Car1IsPut = true;
			}
		}
		if( !Car2IsPut )
		{
			if( other.gameObject == Car2 )
			{
				Car2IsPut = true;
			}
		}
	}

	public bool IsFinish()
	{
		if( Car1IsPut && Car2IsPut )
		{
			return true;
		}
		return false;
	}
}
