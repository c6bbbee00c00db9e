using System;
using UnityEngine;
using Stores;

/// <summary>
/// The map's HUD and its credit timer. Below StoreCatalog.MaxCredits one credit comes back every
/// StoreCatalog.MinutesPerCredit minutes, counted from a start time kept in PlayerPrefs, so the time
/// away from the game counts too. TimeToNextCredit holds the time left as "mm:ss" for the labels.
/// </summary>
public class MapHudController : TrickBehaviour2D
{
	/// <summary>
	/// Time left until the next credit, "mm:ss"; empty while credits are full or infinite.
	/// </summary>
	public static string TimeToNextCredit = string.Empty;

	private bool _initialized;

	/// <summary>
	/// Starts the timer and fills TimeToNextCredit at once.
	/// </summary>
	public void Initialize()
	{
		_initialized = true;
		UpdateCreditTimer();
	}

	void Update()
	{
		if (_initialized)
		{
			UpdateCreditTimer();
		}
	}

	private void UpdateCreditTimer()
	{
		int credits = InventoryManager.GetCredits();
		DateTime now = DateTime.Now;

		if (InventoryManager.IsInfiniteCredits() || credits >= StoreCatalog.MaxCredits)
		{
			// The timer only runs while credits are missing.
			PlayerPrefs.DeleteKey(StoreCatalog.CreditTimerStartKey);
			TimeToNextCredit = string.Empty;
			return;
		}

		long startTicks;
		if (!long.TryParse(PlayerPrefs.GetString(StoreCatalog.CreditTimerStartKey, string.Empty), out startTicks))
		{
			startTicks = now.Ticks;
			PlayerPrefs.SetString(StoreCatalog.CreditTimerStartKey, startTicks.ToString());
		}

		TimeSpan perCredit = TimeSpan.FromMinutes(StoreCatalog.MinutesPerCredit);
		DateTime start = new DateTime(startTicks);
		// A clock set back never makes the wait longer than one period.
		if (start > now)
		{
			start = now;
		}

		// Every whole period passed gives one credit back and moves the start on by one period.
		while (now - start >= perCredit && credits < StoreCatalog.MaxCredits)
		{
			credits++;
			start += perCredit;
		}

		PlayerPrefs.SetInt(StoreCatalog.CreditsKey, credits);

		if (credits >= StoreCatalog.MaxCredits)
		{
			PlayerPrefs.DeleteKey(StoreCatalog.CreditTimerStartKey);
			TimeToNextCredit = string.Empty;
			return;
		}

		PlayerPrefs.SetString(StoreCatalog.CreditTimerStartKey, start.Ticks.ToString());

		TimeSpan left = perCredit - (now - start);
		TimeToNextCredit = string.Format("{0:00}:{1:00}", (int) left.TotalMinutes, left.Seconds);
	}
}
