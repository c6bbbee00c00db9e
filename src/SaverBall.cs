using DG.Tweening;
using UnityEngine;

namespace ControllerManagement
{
	/// <summary>
	/// The saver ball's root (PowerPanelController.SaverBallRoot). AnimationsManager shows it;
	/// FastDisable takes it away quickly.
	/// </summary>
	public class SaverBall : TrickBehaviour2D
	{
		/// <summary>
		/// Seconds FastDisable takes; PowerPanelController waits 0.55 s before showing a new one.
		/// </summary>
		private const float FastDisableDuration = 0.5f;

		private Vector3 _originalScale;

		public override void Awake()
		{
			base.Awake();
			_originalScale = transform.localScale;
		}

		/// <summary>
		/// Shrinks the saver ball away in FastDisableDuration, then hides it at its original scale,
		/// ready to be shown again.
		/// </summary>
		public void FastDisable()
		{
			transform.DOKill();
			transform.DOScale(0f, FastDisableDuration).OnComplete(() =>
			{
				gameObject.SetActive(false);
				transform.localScale = _originalScale;
			});
		}
	}
}
