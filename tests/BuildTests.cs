/*
 * Tests the scoring core: a bumper hit driven through the host, the ApplyMultipliers chain, the
 * one-time point-target bonus, level and badge progression, and the stored mission counters. The
 * constructor resets the host and the global multiplier. Each test that reads a manager builds
 * them itself.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The first jobs: a bumper hit through the host calls, the score, progression and mission counters.</summary>
public class BuildTests : IDisposable
{
	public BuildTests()
	{
		Host.Reset();
		Ball2d.GlobalScoreMultiplier = 1;
	}

	public void Dispose() => Host.Reset();

	[Fact]
	public void BumperHitScoresAndPushesTheBallAway()
	{
		SceneKit.Managers();
		var bumperObject = SceneKit.Make("Bumper");
		var sprite = SceneKit.Make("Sprite", bumperObject);
		// The sprite child gets an animator with the hit and soft-hit states, so the test can read
		// which one played.
		SceneKit.Animator(sprite, "BumperHit", "BumperSoftHit");
		var bumper = SceneKit.Add<Bumper2d>(bumperObject, b => b.bumperSprite = sprite);
		SceneKit.ActivateTree(bumperObject);
		var ball = SceneKit.Ball(new Vector3(0, -1, 0));
		Host.Step();

		Host.Collide(bumperObject, ball, new Vector2(0, -0.5f), new Vector2(0, 1), new Vector2(0, 5));

		// With multiplier 1, level 1 and no badge, ApplyMultipliers returns the score unchanged.
		int expected = ScoreManager.ApplyMultipliers(GlobalDeclarations.BumperScore);
		Assert.Equal(GlobalDeclarations.BumperScore, expected);
		Assert.Equal(expected, ScoreManager.Instance.GetCurrentScore());
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y < 0);
		Assert.Equal("BumperHit", sprite.GetComponent<Animator>().CurrentState);
	}

	[Fact]
	public void ApplyMultipliersUsesGlobalLevelAndBadge()
	{
		SceneKit.Managers();
		Ball2d.GlobalScoreMultiplier = 3;
		// Worked: 100 × 3 = 300.
		Assert.Equal(300, ScoreManager.ApplyMultipliers(100));

		// Level 2 (1000 points) adds 2%; one GetPoints badge level adds its effect.
		PinballCadetMissionManager.IncreaseTotalPoints(1000);
		ProgressionController.GetCurrentLevel(true);
		// Worked: 100 × 3 × 1.02 = 306.
		Assert.Equal(306, ScoreManager.ApplyMultipliers(100));
		PinballCadetMissionManager.IncreaseGetPoints();
		float badge = ProgressionController.GetBadgeEffectMultiplier(GlobalDeclarations.BadgeType.GetPoints);
		Assert.True(badge > 1);
		// The badge factor multiplies on top and the result is floored to an int.
		Assert.Equal((int)Math.Floor(100 * 3 * 1.02f * badge), ScoreManager.ApplyMultipliers(100, GlobalDeclarations.BadgeType.GetPoints));
	}

	[Fact]
	public void PointTargetBonusFiresOnce()
	{
		SceneKit.Managers();
		var score = ScoreManager.Instance;
		score.AddScore(GlobalDeclarations.PointTarget - 10);
		Assert.Equal(0, PinballCadetMissionManager.GetPoints());

		// Adding 20 crosses PointTarget, so the reward is added once: PointTarget + 10 +
		// GetPointsReward.
		score.AddScore(20);
		int bonus = GlobalDeclarations.PointTarget + 10 + GlobalDeclarations.GetPointsReward;
		Assert.Equal(bonus, score.GetCurrentScore());
		Assert.Equal(1, PinballCadetMissionManager.GetPoints());

		// Further points past the target add only themselves.
		score.AddScore(20);
		Assert.Equal(bonus + 20, score.GetCurrentScore());
		Assert.Equal(1, PinballCadetMissionManager.GetPoints());
	}

	[Fact]
	public void LevelFollowsTotalPointsAndBadgeLevelsFollowCompletions()
	{
		SceneKit.Managers();
		Assert.Equal(1, ProgressionController.GetCurrentLevel(true));
		PinballCadetMissionManager.IncreaseTotalPoints(3800);
		// A total of 3800 points gives level 3. A huge total is capped at MaxLevel.
		Assert.Equal(3, ProgressionController.GetCurrentLevel(true));
		PinballCadetMissionManager.IncreaseTotalPoints(int.MaxValue / 2);
		Assert.Equal(GlobalDeclarations.MaxLevel, ProgressionController.GetCurrentLevel(true));

		for (int i = 0; i < 6; i++) PinballCadetMissionManager.IncreaseCollectStars();
		// Six completions of CollectStars give badge level 2. Other badges stay at 0.
		Assert.Equal(2, ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.CollectStars));
		Assert.Equal(0, ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.HitTargets));
	}

	[Fact]
	public void MissionCountersAreStored()
	{
		// Counters build up across calls, 1 + 4 = 5. They are read back without managers being
		// built.
		PinballCadetMissionManager.IncreaseTotalBoxes();
		PinballCadetMissionManager.IncreaseTotalBoxes(4);
		PinballCadetMissionManager.IncreaseTotalTargets();
		PinballCadetMissionManager.IncreaseDefeatWorm();
		Assert.Equal(5, PinballCadetMissionManager.GetTotalBoxes());
		Assert.Equal(1, PinballCadetMissionManager.GetTotalTargets());
		// Read straight from PlayerPrefs under the DefeatWorm key.
		Assert.Equal(1, PlayerPrefs.GetInt(GlobalDeclarations.DefeatWorm, 0));
		Assert.Equal(0, PinballCadetMissionManager.GetTotalStars());
	}
}
