using UnityEngine;

/// <summary>
/// Game-wide constants, storage keys, tuning values and the shared enums. Only static members and
/// nested types; nothing here is instantiated.
/// </summary>
public static class GlobalDeclarations
{
	#region Nested types -------------------------------------------------

	/// <summary>
	/// Implemented by board managers that can be started on demand.
	/// </summary>
	public interface IStartGame
	{
		void StartGame();
	}

	public enum LeaderboardType
	{
		Alltime,
		Monthly,
		Weekly
	}

	/// <summary>
	/// State of one leaderboard download.
	/// </summary>
	public enum ServiceStatus
	{
		NotLoaded,
		Ready,
		Error
	}

	/// <summary>
	/// Declaration order is rank order: rank i covers levels i × LevelsPerRank up to the next rank.
	/// The value also indexes the rank sprites, and the name is shown upper-cased.
	/// </summary>
	public enum PlayerRanks
	{
		Recruit,
		Cadet,
		Ensign,
		Lieutenant,
		Commander,
		Captain
	}

	/// <summary>
	/// Result shown by PurchaseResultDialog; each one has a title and description pair in
	/// GlobalStrings (both CreditsRefill results share the CreditsRefill pair).
	/// </summary>
	public enum PurchaseResult
	{
		PurchaseSuccess,
		PurchaseFull,
		PurchaseUpgradeMax,
		PurchaseNotEnoughCoins,
		PurchaseNotFunded,
		RewardDuplicated,
		ExtraBallAwarded,
		PurchaseContinue,
		CreditsRefillVideo,
		CreditsRefillSocial,
		AdSkipped,
		AdFailedToLoad
	}

	/// <summary>
	/// None means no badge bonus.
	/// </summary>
	public enum BadgeType
	{
		None,
		CollectEnergy,
		HitTargets,
		ActivateMultiball,
		CollectStars,
		GetPoints,
		ActivateLetters,
		DefeatWorm,
		ClearTheater
	}

	public enum InvaderType
	{
		Regular,
		Pink,
		Boss
	}

	/// <summary>
	/// KillAll is value 0, the victory condition of a config that sets none.
	/// </summary>
	public enum VictoryType
	{
		KillAll,
		Missions
	}

	public enum PowerUps
	{
		SaverBall,
		FireBall,
		IceBall,
		HealBall
	}

	public enum PopUpType
	{
		LevelWon,
		LevelLost
	}

	/// <summary>
	/// The order follows GlobalStrings.MissionDescription, which is indexed by the value.
	/// </summary>
	public enum MissionType
	{
		Default,
		CollectAllCoins,
		MakeXPoints,
		DefeatRemainingEnemies,
		DefeatBoss,
		DefeatPinkEnemies
	}

	/// <summary>
	/// Member names are prefab names, stored with ToString().
	/// </summary>
	public enum LevelBoardNames
	{
		PinballCadetBoard
	}

	public enum BaseBoardNames
	{
		PinballCadetBase
	}

	public enum HorizontalDirection
	{
		Left,
		Right
	}

	public enum DeathType
	{
		NormalDeath,
		DeathByFire,
		Kamikaze,
		DeathByIce
	}

	public enum BonusLevelType
	{
		None,
		Breakout,
		PacMan
	}

	public enum AdNetworks
	{
		Admob,
		Chartboost
	}

	/// <summary>
	/// Board colour states as plain ints, so they can be case labels and array indexes.
	/// </summary>
	public static class ObjectStates
	{
		public const int Green = 0;
		public const int Yellow = 1;
		public const int Red = 2;
		public const int Blue = 3;
	}

	#endregion ---------------------------------------------- Nested types




	#region Ads and leaderboard web API ----------------------------------

	public static AdNetworks SelectedAdNetwork = AdNetworks.Admob;

	/// <summary>
	/// Base URL of the leaderboard service, ending in a slash; method names are appended to it.
	/// Settable, so it can point elsewhere before the first request.
	/// </summary>
	public static string ApiEndpoint = "http://127.0.0.1:5080/";
	public const string ApiLoginMethod = "login";
	public const string ApiRetrieveScoresMethod = "scores";
	public const string ApiPostScoreMethod = "postscore";
	public const string ApiGetRankMethod = "rank";
	public const string APIPlatform = "mobile";

	public const string AllTimeLeaderboardName = "alltime";
	public const string MonthlyLeaderboardName = "monthly";
	public const string WeeklyLeaderboardName = "weekly";
	public const string PostScoreLeaderboardName = "highscores";

	#endregion ------------------------------ Ads and leaderboard web API




	#region Storage keys -------------------------------------------------

	public const string AllTimeScoreKey = "AllTimeScore";
	public const string AllTimeRankKey = "AllTimeRank";
	public const string MonthlyScoreKey = "MonthlyScore";
	public const string MonthlyRankKey = "MonthlyRank";
	public const string WeeklyScoreKey = "WeeklyScore";
	public const string WeeklyRankKey = "WeeklyRank";
	public const string PlayerIdKey = "PlayerId";
	public const string PlayerTokenKey = "PlayerToken";
	public const string PlayerNameKey = "PlayerName";
	/// <summary>
	/// The level number is appended, so level 3 is stored under "Scores3".
	/// </summary>
	public const string ScoresKey = "Scores";
	public const string LastVideoSeenTimestamp = "LastVideoSeenTimestamp";
	public const string Tutorial1_ControlsComplete = "Tutorial1_ControlsComplete";

	public const string PendingScoreKey = "PendingScore";
	public const string MaxScoreWithoutContinues = "MaxScoreWithoutContinues";
	public const string MaxScoreWithoutContinuesIsDirty = "MaxScoreWithoutContinuesIsDirty";

	// Mission completion counters:
	public const string CollectEnergy = "MissionCollectEnergy";
	public const string HitTargets = "MissionHitTargets";
	public const string ActivateMultiball = "MissionActivateMultiball";
	public const string CollectStars = "MissionCollectStars";
	public const string GetPoints = "MissionGetPoints";
	public const string ActivateLetters = "MissionActivateLetters";
	public const string DefeatWorm = "MissionDefeatWorm";
	public const string ClearTheater = "MissionClearTheater";
	public const string SecretMission = "MissionSecret";

	// Lifetime totals:
	public const string TotalStars = "TotalStars";
	public const string TotalTargets = "TotalTargets";
	public const string TotalPoints = "TotalPoints";
	public const string TotalSeats = "TotalSeats";
	public const string TotalBoxes = "TotalBoxes";
	public const string TotalEnergy = "TotalEnergy";

	#endregion ---------------------------------------------- Storage keys




	#region URLs and page ids --------------------------------------------

	public const string RegisterUrl = "https://example.com/register";
	public const string KickstarterURL = "https://example.com/kickstarter";
	public const string TrickFacebookPageId = "100000000000001";
	public const string SolbeTeckFacebookPageId = "100000000000002";

	#endregion ----------------------------------------- URLs and page ids




	#region Camera-shake presets -----------------------------------------

	public const string BumperHitShake = "BumperHit";
	public const string FlipperLeftShake = "FlipperLeft";
	public const string FlipperRightShake = "FlipperRight";
	public const string PlayerProjectileShake = "PlayerProjectile";

	#endregion ------------------------------------- Camera-shake presets




	#region Scores and rewards -------------------------------------------

	public const int BaseEnemyScore = 500;
	public const int BumperScore = 100;
	public const int SlingshotScore = 50;
	public const int StarScore = 250;
	public const int SwitchGroupScore = 1000;

	public const int CollectEnergyReward = 5000;
	public const int GetPointsReward = 25000;
	public const int HitTargetsReward = 10000;
	public const int LettersReward = 5000;
	public const int MultiballReward = 10000;
	public const int StarsReward = 5000;
	public const int TheatreReward = 7500;
	public const int WormReward = 20000;

	/// <summary>
	/// Score of the GetPoints mission (GlobalStrings.GetPointsCompleteText reads "500.000").
	/// </summary>
	public const int PointTarget = 500000;

	#endregion --------------------------------------- Scores and rewards




	#region Progression --------------------------------------------------

	public const int MaxLevel = 50;
	public const int LevelsPerRank = 10;
	/// <summary>
	/// Level step i is XPBase × (i + 1)^XPFactor.
	/// </summary>
	public const int XPBase = 1000;
	public const float XPFactor = 1.5f;
	/// <summary>
	/// Ascending completion counts needed for badge levels 1, 2 and 3.
	/// </summary>
	public static readonly int[] BadgeReqPerLevel = { 1, 5, 10 };

	#endregion ---------------------------------------------- Progression




	#region Targets ------------------------------------------------------

	public const int MaxNumberOfTargets = 24;
	public const int TargetsPerLevel = 4;

	#endregion -------------------------------------------------- Targets




	#region Timings (seconds unless noted) -------------------------------

	public const float ScoreTallyAnimationBaseLength = 1.5f;
	public const float FlipUpDelay = 0.05f;
	public const float FlipDownDelay = 0.08f;
	public const float FlipUpActivationDelay = 0.03f;
	public const float FlipDownActivationDelay = 0.05f;
	public const float MapPathDelay = 0.5f;
	public const float MapPathDuration = 1f;
	public const float StarParticleExplosionDuration = 1f;
	public const float PlayerProjectilePathDuration = 1.2f;
	/// <summary>
	/// Minutes.
	/// </summary>
	public const float MinTimeBetweenVideos = 30f;
	/// <summary>
	/// Minutes.
	/// </summary>
	public const float MaxTimeBetweenVideos = 1440f;

	#endregion ------------------------------- Timings (seconds unless noted)




	#region Physics and tuning -------------------------------------------

	public const float FlipperForce = 5f;
	public const float FlipperImpulse = 20f;
	public const float BumperForceRandomRange = 2f;
	public const float BallMass = 1f;
	public const float BallScale = 1f;
	public const float BallGridForce = 0.5f;
	public const float BreakoutBumperMovementPerFrame = 0.1f;
	public const float InteractiveBlockMaxUpwardsForce = 10f;
	/// <summary>
	/// Negative: the lowest vertical force a block may give.
	/// </summary>
	public const float InteractiveBlockMaxDownwardsForce = -5f;
	/// <summary>
	/// Fraction of energy balls left uncollected at which the energy mission completes.
	/// </summary>
	public const float EnergyBallCompletionPercentage = 0.2f;
	public const float BottomFloorOrthoSize = 10f;
	public const float MinRollingSoundVolume = 0.1f;
	/// <summary>
	/// Highest map camera y for each chapter; chapter 1 is index 0.
	/// </summary>
	public static readonly float[] MaxYBounds = { 20f, 40f, 60f, 80f };

	public static readonly Vector3 BumperForceVector = new Vector3(15f, 15f, 0f);
	public static readonly Vector3 SlingshotForceVector = new Vector3(12f, 12f, 0f);
	public static readonly Vector3 InteractiveBlockForceDirectionVector = new Vector3(10f, 15f, 0f);
	/// <summary>
	/// White with zero alpha: score digits start fully transparent.
	/// </summary>
	public static readonly Color WhiteClearColor = new Color(1f, 1f, 1f, 0f);

	#endregion ---------------------------------------- Physics and tuning
}
