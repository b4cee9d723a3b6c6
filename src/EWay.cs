/// <summary>
/// Three ways, Normal, Fun and Kid, with implicit values 0 to 2.
/// </summary>
public enum EWay
{
	Normal,
	Fun,
	Kid,
}
