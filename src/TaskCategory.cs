/// <summary>
/// The kinds of level task (GameTask's task table, judged by GameManager).
/// </summary>
public enum TaskCategory
{
	None,
	MoveToSpecifyPoint,
	SpecifyPointWaTu,
	WaTuHowMuch,
	PutTuToPoint,
	WaTuAndFangTu,
	WaKeng,
	PutBall,
	WaShuiGouHowDepth,
	PutTwoCarsToShuiGou,
	WaPingTuqiu,
	WaSuiDao,
	ChaiFangZi,
	FillCar,
	GetALLObjectsInPool,
	FillCarWithBox,
	ConnectTwoPool,
	FindWaterSource,
}
