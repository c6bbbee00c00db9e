using UnityEngine;
using UnityEngine.Purchasing;
using Stores;

/// <summary>
/// The player's credits and purchases. Credits live in PlayerPrefs (StoreCatalog.CreditsKey); the map's
/// MapHudController gives them back over time. Infinite credits come only from owning the store product.
/// </summary>
public class InventoryManager : TrickBehaviour2D
{
	public static InventoryManager Instance;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// True only once the infinite-credits product is owned in the store.
	/// </summary>
	public static bool IsInfiniteCredits()
	{
		return Store.WithID(StoreCatalog.InfiniteCreditsProductId).hasReceipt;
	}

	/// <summary>
	/// Credits left; a player who never had any stored starts with StoreCatalog.MaxCredits.
	/// </summary>
	public static int GetCredits()
	{
		return PlayerPrefs.GetInt(StoreCatalog.CreditsKey, StoreCatalog.MaxCredits);
	}

	/// <summary>
	/// The same count as GetCredits, for labels that reach the inventory through Instance.
	/// </summary>
	public int GetCreditsAmount()
	{
		return GetCredits();
	}
}
