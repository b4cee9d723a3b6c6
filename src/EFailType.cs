/// <summary>
/// Three failure kinds, Collider, Fall and CanNotMove, with implicit values 0 to 2.
/// </summary>
public enum EFailType
{
	Collider,
	Fall,
	CanNotMove,
}
