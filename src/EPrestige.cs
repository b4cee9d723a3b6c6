/// <summary>
/// Twenty-six prestige entries with implicit values 0 to 25, so reordering shifts every later
/// value.
/// </summary>
public enum EPrestige
{
	Move100,
	Move500,
	Move1000,
	Move2000,
	Move5000,
	Complete5,
	Complete10,
	Complete20,
	Complete50,
	Complete100,
	Dig3,
	Dig5,
	Dig10,
	Dig20,
	Dig50,
	Time10m,
	Time30m,
	Time1h,
	Time2h,
	Time5h,
	CompleteAll,
	Stars80,
	Move50000,
	Time50h,
	Dig500,
	Gold100000
}
