/// <summary>
/// Menu sound effects played by NGUI_Sound.PlaySound.
/// </summary>
public enum SoundEnum
{
	Button,
	Fail,
	Star,
	TaskComplete,
	TypeWriter,
	Finish,
}
