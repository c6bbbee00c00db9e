// Stand-in for the ProCamera2D plug-in (Com.LuisPedroFonseca.ProCamera2D): the camera keeps its list of targets and
// the shake records the presets asked for; nothing follows, moves or shakes (the camera renders nothing). Durations
// are accepted and ignored: targets are added and removed at once.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public partial class CameraTarget
	{
		public Transform TargetTransform;
		public float TargetInfluenceH = 1f;
		public float TargetInfluenceV = 1f;
		public Vector2 TargetOffset;
	}

	public partial class ProCamera2D : MonoBehaviour
	{
		public List<CameraTarget> CameraTargets = new List<CameraTarget>();

		public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
		{
			var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
			CameraTargets.Add(target);
			return target;
		}

		public void RemoveAllCameraTargets(float duration = 0f)
		{
			CameraTargets.Clear();
		}
	}

	public partial class ProCamera2DShake : MonoBehaviour
	{
		public static ProCamera2DShake Instance;

		/// <summary>The name of the last preset played, and every preset played in order.</summary>
		public string LastPreset;
		public List<string> PlayedPresets = new List<string>();

		void Awake()
		{
			Instance = this;
		}

		public void Shake(string presetName)
		{
			LastPreset = presetName;
			PlayedPresets.Add(presetName);
		}
	}
}
