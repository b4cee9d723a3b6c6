using UnityEngine;

/// <summary>
/// Maths shared by the controls and the cameras.
/// </summary>
public static class MathTools
{
	/// <summary>
	/// Screen dots per inch; 96 where the device does not tell.
	/// </summary>
	public static float dpi
	{
		get { return Screen.dpi == 0 ? 96f : Screen.dpi; }
	}

	/// <summary>
	/// A tablet: the screen's diagonal is 7 inches or more.
	/// </summary>
	public static bool IsBigScreen()
	{
		return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / dpi >= 7f;
	}

	/// <summary>
	/// Wraps the angle by whole turns into [min, max] where it can, else gives the nearer limit;
	/// e.g. 350 in (-180, 180) gives -10, -35 in (0, 360) gives 325, and 41 in (-35, 40) gives 40.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		angle = min + Mathf.Repeat(angle - min, 360f);
		if (angle <= max) return angle;
		return angle - max < min + 360f - angle ? max : min;
	}

	public static bool EqualValues(Vector3 a, Vector3 b, float tolerance)
	{
		return Mathf.Abs(a.x - b.x) <= tolerance && Mathf.Abs(a.y - b.y) <= tolerance && Mathf.Abs(a.z - b.z) <= tolerance;
	}

	/// <summary>
	/// q and -q are the same rotation, and Quaternion.Lerp toward b ends on -b when they start apart
	/// by sign, so b is taken with a's sign.
	/// </summary>
	public static bool EqualValues(Quaternion a, Quaternion b, float tolerance)
	{
		if (Quaternion.Dot(a, b) < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
		return Mathf.Abs(a.x - b.x) <= tolerance && Mathf.Abs(a.y - b.y) <= tolerance && Mathf.Abs(a.z - b.z) <= tolerance && Mathf.Abs(a.w - b.w) <= tolerance;
	}
}
