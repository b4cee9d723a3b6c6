/*
 * Counts frames since HaveFloatings was last called. Update lowers the count by one each frame,
 * down to -10, and HaveFloatings resets it to 5. IsHaveFloatings turns false after 11 frames
 * without a reset, when 5 reaches -6.
 */
using UnityEngine;

public class FloatingObjects : MonoBehaviour {

	private static FloatingObjects instance;

	int number = 5;

	void Awake()
	{
		instance = this;
	}

	public static FloatingObjects Instance
	{
		get
		{ 
			return instance;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		number--;
		if( number < -10 ) number = -10;
	}

	public bool IsHaveFloatings()
	{
		if( number < -5 )
		{
			return false;
		}

		return true;
	}

	public void HaveFloatings()
	{
		number = 5;
	}
}
