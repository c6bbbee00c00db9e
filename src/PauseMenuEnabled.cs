/// <summary>
/// Whether the pause menu may open. It is turned off during the camera pan at the start of a level.
/// </summary>
public static class PauseMenuEnabled
{
	public static bool IsPauseMenuEnabled = true;
}
