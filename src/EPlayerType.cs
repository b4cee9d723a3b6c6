/// <summary>
/// Three player types valued 0 to 2; NUM, valued 3, equals their count.
/// </summary>
public enum EPlayerType
{
	Normal,
	Mini,
	Huge,
	NUM,
}
