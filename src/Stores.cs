namespace Stores
{
	/// <summary>
	/// The game's store: ids of the products sold and where the credits the store deals in are kept.
	/// </summary>
	public static class StoreCatalog
	{
		/// <summary>
		/// Product id of the infinite-credits purchase.
		/// </summary>
		public const string InfiniteCreditsProductId = "infinite_credits";

		/// <summary>
		/// PlayerPrefs key of the credit count; a player with no key yet has MaxCredits.
		/// </summary>
		public const string CreditsKey = "Credits";
		/// <summary>
		/// PlayerPrefs key of the moment the running credit timer started (DateTime ticks, as a string).
		/// </summary>
		public const string CreditTimerStartKey = "CreditTimerStart";

		/// <summary>
		/// The timer adds credits only up to this many.
		/// </summary>
		public const int MaxCredits = 5;
		/// <summary>
		/// One credit comes back every this many minutes.
		/// </summary>
		public const int MinutesPerCredit = 20;
	}
}
