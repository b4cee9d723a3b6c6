using UnityEngine;

/// <summary>
/// A track of the excavator. ExcavatorTrackMove sets how fast the track turns and in which gear; the track's texture
/// scrolls with it (forward in Forward, backward in Break, still in Null).
/// </summary>
public class TrackRotate : MonoBehaviour
{
	public float rotateSpeed;
	public TrackGear trackGear = TrackGear.Null;
	/// <summary>
	/// Texture lengths scrolled per second at a rotateSpeed of 1.
	/// </summary>
	public float scrollSpeed = 1f;
	private Vector2 m_offset;

	void Update()
	{
		if (trackGear == TrackGear.Null)
		{
			return;
		}
		float step = rotateSpeed * scrollSpeed * Time.deltaTime;
		m_offset.x = Mathf.Repeat(m_offset.x + (trackGear == TrackGear.Forward ? step : -step), 1f);
		GetComponent<Renderer>().material.mainTextureOffset = m_offset;
	}
}

/// <summary>
/// A track's gear: Break turns it backward.
/// </summary>
public enum TrackGear
{
	Null,
	Forward,
	Break,
}
