using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The camera's entrance into a level: after CameraPanDelay it moves CameraPanAmount up the board in
/// CameraPanDuration, waits CameraPanReturnDelay and comes back the same way. The flippers and the
/// pause menu, held off by LevelController for the pan, are given back at its end. Disabled, it does
/// nothing.
/// </summary>
public class CameraZoom : TrickBehaviour2D
{
	public static CameraZoom Instance;

	[HideInInspector]
	public bool DoCameraPan;
	[HideInInspector]
	public float CameraPanDelay;
	[HideInInspector]
	public float CameraPanDuration;
	[HideInInspector]
	public float CameraPanReturnDelay;
	[HideInInspector]
	public float CameraPanAmount;

	private bool _panning;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// Starts the entrance; without a pan the flippers and pause menu are given back at once. A
	/// second call while the pan runs is ignored.
	/// </summary>
	public void Initialize()
	{
		if (!enabled || _panning)
			return;

		if (!DoCameraPan)
		{
			FinishEntrance();
			return;
		}

		_panning = true;
		StartCoroutine(Pan());
	}

	IEnumerator Pan()
	{
		yield return new WaitForSeconds(CameraPanDelay);

		Vector3 start = transform.position;
		transform.DOMove(start + Vector3.up * CameraPanAmount, CameraPanDuration).SetEase(Ease.OutSine);
		yield return new WaitForSeconds(CameraPanDuration + CameraPanReturnDelay);

		transform.DOMove(start, CameraPanDuration).SetEase(Ease.OutSine);
		yield return new WaitForSeconds(CameraPanDuration);

		_panning = false;
		FinishEntrance();
	}

	private void FinishEntrance()
	{
		GameLogic2d.AreFlippersDisabled = false;
		PauseMenuEnabled.IsPauseMenuEnabled = true;
	}
}
