/// <summary>
/// One MissionBadge per BadgeType except None, each built once when the class is first used. Every
/// reader shares the same object.
/// </summary>
public static class BadgesConfig
{
	/// <summary>
	/// Private and assigned only here, so GetMissionBadgeByType is the only way to reach these
	/// instances. All eight use 5 as BadgeEffectPerLevel, and only the completion key differs.
	/// </summary>
	private static MissionBadge CollectEnergyBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.CollectEnergy,
		BadgeEffectPerLevel = 5
	};

	private static MissionBadge HitTargetsBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.HitTargets,
		BadgeEffectPerLevel = 5
	};

	private static MissionBadge ActivateMultiballBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.ActivateMultiball,
		BadgeEffectPerLevel = 5
	};

	private static MissionBadge CollectStarsBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.CollectStars,
		BadgeEffectPerLevel = 5
	};

	private static MissionBadge GetPointsBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.GetPoints,
		BadgeEffectPerLevel = 5
	};

	private static MissionBadge ActivateLettersBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.ActivateLetters,
		BadgeEffectPerLevel = 5
	};

	private static MissionBadge DefeatWormBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.DefeatWorm,
		BadgeEffectPerLevel = 5
	};

	private static MissionBadge ClearTheaterBadge = new MissionBadge()
	{
		MissionCompletionKey = GlobalDeclarations.ClearTheater,
		BadgeEffectPerLevel = 5
	};

	/// <summary>
	/// None has no badge and gives null.
	/// </summary>
	public static MissionBadge GetMissionBadgeByType(GlobalDeclarations.BadgeType badgeType)
	{
		// In every case the enum member and the completion key share a name; for example,
		// BadgeType.DefeatWorm gives the badge whose key is GlobalDeclarations.DefeatWorm.
		switch (badgeType)
		{
			case GlobalDeclarations.BadgeType.CollectEnergy:
				return CollectEnergyBadge;
			case GlobalDeclarations.BadgeType.HitTargets:
				return HitTargetsBadge;
			case GlobalDeclarations.BadgeType.ActivateMultiball:
				return ActivateMultiballBadge;
			case GlobalDeclarations.BadgeType.CollectStars:
				return CollectStarsBadge;
			case GlobalDeclarations.BadgeType.GetPoints:
				return GetPointsBadge;
			case GlobalDeclarations.BadgeType.ActivateLetters:
				return ActivateLettersBadge;
			case GlobalDeclarations.BadgeType.DefeatWorm:
				return DefeatWormBadge;
			case GlobalDeclarations.BadgeType.ClearTheater:
				return ClearTheaterBadge;
			// Covers None and any other value, including an int cast to BadgeType outside the
			// enum, so callers must handle null.
			default:
				return null;
		}
	}
}
