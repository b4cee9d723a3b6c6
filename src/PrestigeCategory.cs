/// <summary>
/// What an achievement report is about (GamePrestige.UpdateData and CompletePrestige).
/// </summary>
public enum PrestigeCategory
{
	None,
	CompleteScene,
	CompleteSceneAll,
	GameTime,
	GetStars80,
	Gold,
	MoveDistance,
	WaTuHowMuch,
}
