using UnityEngine;

/// <summary>
/// The camera's walk around the machine when a level opens, on "FollowCamera": the follow camera
/// circles once in its AUTO mode, and after m_walkTime the level's first screen opens, the help the
/// first time (GameSave.showHelpOnce) or else the task board.
/// </summary>
public class WalkCircle : MonoBehaviour
{
	/// <summary>
	/// One turn of FollowCamera's AUTO mode at 120 degrees a second.
	/// </summary>
	public float m_walkTime = 3f;

	void Start()
	{
		// Runs after FollowCamera.Start, which puts the camera in HANDLE.
		GetComponent<FollowCamera>().cameraMode = FollowCamera.CAMERAMODE.AUTO;
		Invoke("EndWalk", m_walkTime);
	}

	void EndWalk()
	{
		if (GameSave.instance.showHelpOnce)
		{
			// As the help button does: time stops until the help is closed.
			Time.timeScale = 0f;
			MonoSingleton<GameUI_Help>.instance.ShowTween();
		}
		else
		{
			MonoSingleton<GameUI_TaskBoard>.instance.ShowTaskBoard();
		}
		MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
	}
}
