using UnityEngine;

/// <summary>
/// Settings of the board in this scene: the camera pan that opens the level. LevelController reads
/// them when the level starts.
/// </summary>
public class BoardSettings : TrickBehaviour2D
{
	public static BoardSettings Instance;

	[Tooltip("Pan the camera over the board when the level starts")]
	public bool DoCameraPan = true;
	[Tooltip("Seconds before the pan starts")]
	public float CameraPanDelay = 0.5f;
	[Tooltip("Seconds of the move out, and again of the move back")]
	public float CameraPanDuration = 1f;
	[Tooltip("Seconds the camera stays out before it comes back")]
	public float CameraPanReturnDelay = 0.5f;
	[Tooltip("How far up the board the camera moves")]
	public float CameraPanAmount = 5f;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// Hands the pan settings to the scene's CameraZoom, if there is one.
	/// </summary>
	public void Initialize()
	{
		if (CameraZoom.Instance == null)
			return;

		CameraZoom.Instance.DoCameraPan = DoCameraPan;
		CameraZoom.Instance.CameraPanDelay = CameraPanDelay;
		CameraZoom.Instance.CameraPanDuration = CameraPanDuration;
		CameraZoom.Instance.CameraPanReturnDelay = CameraPanReturnDelay;
		CameraZoom.Instance.CameraPanAmount = CameraPanAmount;
	}
}
