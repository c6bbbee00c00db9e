using UnityEngine;

/// <summary>
/// Small shared utilities: local storage, reward text, flipper kick settings, particle sorting and
/// opening web pages.
/// </summary>
public static class HelperMethods
{
	/// <summary>
	/// Kick at the flipper's base (percentage 0): steep and weaker.
	/// </summary>
	private static readonly FlipperSetting BaseFlipperSetting = new FlipperSetting
	{
		Angle = 15f,
		Percentage = 0f,
		Power = new Vector2(0.8f, 1f)
	};

	/// <summary>
	/// Kick at the flipper's tip (percentage 1): flatter and stronger.
	/// </summary>
	private static readonly FlipperSetting TipFlipperSetting = new FlipperSetting
	{
		Angle = 60f,
		Percentage = 1f,
		Power = new Vector2(1.2f, 1.2f)
	};

	private const string FacebookPageUrlTemplate = "https://www.facebook.com/{0}";

	// Local storage:

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	/// <summary>
	/// 2500 gives "+2500 points".
	/// </summary>
	public static string FormatRewardText(int reward)
	{
		return string.Format(GlobalStrings.RewardsTextTemplate, reward);
	}

	// Flippers:

	/// <summary>
	/// Where point lies along from→to, as 0..1: the point is projected onto the line and the result
	/// clamped, so points before from give 0 and points past to give 1. A zero-length line gives 0.
	/// </summary>
	public static float GetInterpolatedPercentage(Vector3 from, Vector3 to, Vector3 point)
	{
		Vector3 line = to - from;
		float lengthSquared = Vector3.Dot(line, line);
		if (lengthSquared <= 0f)
		{
			return 0f;
		}

		return Mathf.Clamp01(Vector3.Dot(point - from, line) / lengthSquared);
	}

	/// <summary>
	/// Linear interpolation between the base setting (0) and the tip setting (1); the percentage is
	/// clamped to 0..1 and kept in the result.
	/// </summary>
	public static FlipperSetting CalculateFlipperSetting(float percentage)
	{
		float t = Mathf.Clamp01(percentage);
		return new FlipperSetting
		{
			Angle = Mathf.Lerp(BaseFlipperSetting.Angle, TipFlipperSetting.Angle, t),
			Percentage = t,
			Power = Vector2.Lerp(BaseFlipperSetting.Power, TipFlipperSetting.Power, t)
		};
	}

	// Particles:

	/// <summary>
	/// Sets the sorting layer on every Renderer of the object and its children, inactive ones
	/// included.
	/// </summary>
	public static void ChangeParticleRendererSortingLayer(GameObject particle, int sortingLayerID)
	{
		foreach (Renderer renderer in particle.GetComponentsInChildren<Renderer>(true))
		{
			renderer.sortingLayerID = sortingLayerID;
		}
	}

	/// <summary>
	/// Sets the sorting order on every Renderer of the object and its children, inactive ones
	/// included.
	/// </summary>
	public static void ChangeParticleRendererSortOrder(GameObject particle, int sortingOrder)
	{
		foreach (Renderer renderer in particle.GetComponentsInChildren<Renderer>(true))
		{
			renderer.sortingOrder = sortingOrder;
		}
	}

	// Web pages:

	public static void OpenUrl(string url)
	{
		Application.OpenURL(url);
	}

	/// <summary>
	/// Opens the Facebook page with that id.
	/// </summary>
	public static void OpenFbUrl(string pageId)
	{
		OpenUrl(string.Format(FacebookPageUrlTemplate, pageId));
	}
}
