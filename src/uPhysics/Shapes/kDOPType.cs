namespace uPhysics.Shapes
{
	/// <summary>
	/// The number of planes of a k-DOP: 3, 7 or 13 axis pairs.
	/// </summary>
	public enum kDOPType
	{
		DOP6 = 6,
		DOP14 = 14,
		DOP26 = 26
	}
}
