/// <summary>
/// Names two control states, DIG and MOVE, with implicit values 0 and 1.
/// </summary>
public enum ControlState
{
	DIG,
	MOVE,
}
