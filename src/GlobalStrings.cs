/*
 * Holds player-facing text as public static fields, so any code can read a message without
 * creating an instance. Most entries are plain strings, but several are composite-format templates
 * whose {0} and {1} markers must be filled in, for example by string.Format, before display.
 * Dialogue scenes are string arrays kept in speaking order. Some fragments end or begin with a
 * space so they can be joined directly to other text. None of the fields is readonly, so any code
 * can replace a value at runtime, and every later reader then sees the new text.
 */
using UnityEngine;

public class GlobalStrings {

    /// <summary>
    /// The constructor does nothing; every member is static, so an instance carries no state and
    /// nothing has to be created before the fields are read.
    /// </summary>
    public GlobalStrings ()
	{
	}

    /// <summary>
    /// Holds only the word, with no placeholder or trailing space, so any level number and
    /// separator have to be added to it.
    /// </summary>
    public static string LevelPrefix = "MISSION";
    /// <summary>
    /// The messages from here through TheaterCompleteText are fixed text with no placeholders, so
    /// they can be shown as they are.
    /// </summary>
    public static string StarCollectedCompleteText = "COLLECT ALL THE STARS: COMPLETE";
    public static string TargetsHitCompleteText = "HIT ALL THE TARGETS: COMPLETE";
    public static string WormBossDefeatedText = "DEFEAT THE MALWORM: COMPLETE";
    public static string CollectEnergyText = "COLLECT ENERGY: COMPLETE";
    public static string ActivateMultiBallText = "ACTIVATE MULTIBALL: COMPLETE";
    public static string MultiballGateOpen = "MULTIBALL GATE READY!";
    public static string ActivateLettersText = "ACTIVATE LETTERS: COMPLETE";
    public static string TheaterCompleteText = "CLEAR THE THEATER: COMPLETE";

    /// <summary>
    /// A template taking one argument, the target count: string.Format(HitTargetsBaseText, 5) gives
    /// "HIT 5 PRACTICE TARGETS".
    /// </summary>
    public static string HitTargetsBaseText = "HIT {0} PRACTICE TARGETS";
    public static string DefeatWormText = "DEFEAT THE MALWORM";
    /// <summary>
    /// The points figure in this message is typed into the text, not a placeholder, so it will not
    /// follow a change to any points target elsewhere.
    /// </summary>
    public static string GetPointsCompleteText = "GET 500.000 POINTS: COMPLETE";
    /// <summary>
    /// One argument: a value of 250 gives "+250 points".
    /// </summary>
    public static string RewardsTextTemplate = "+{0} points";
    public static string BackToMenuText = "QUIT MISSION?";
    public static string RestartMissionText = "RESTART MISSION?";
    /// <summary>
    /// This prefix and the two that follow end with a colon and a space, so an objective name can
    /// be appended directly after them.
    /// </summary>
    public static string CurrentObjectiveText = "CURRENT OBJECTIVE: ";
    public static string ObjectiveCompleteText = "OBJECTIVE COMPLETE: ";

    public static string NextObjectiveText = "NEXT OBJECTIVE: ";
    public static string MissionCompleteText = "MISSION COMPLETE!!!";
    /// <summary>
    /// Needs two arguments in order, current then total: string.Format(BallCountText, 2, 3)
    /// produces "BALL 2 of 3". Supplying only one argument makes string.Format throw a
    /// FormatException.
    /// </summary>
    public static string BallCountText = "BALL {0} of {1}";
    public static string GenericGoalText = "Defeat all the Invaders";

    public static string CoinInserteText = "Credit Inserted";

    //Confirmations
    public static string YesButtonText = "yeah!";
    /// <summary>
    /// YesButtonText and these labels are separate fields, so each confirmation button's caption
    /// can be reworded without affecting the others.
    /// </summary>
    public static string NoButtonText = "naaah...";
    public static string OfCourseButtonText = "Of course!";
    public static string ForSureButtonText = "For sure...";

    /// <summary>
    /// Dialogue lines are stored in speaking order. Any code that steps through an array by index
    /// depends on that order, so inserting or removing a line shifts every later index. This scene
    /// opens with story lines and gives the control instructions further down the same array.
    /// </summary>
    public static string[] Level1Tutorial = {
        "Beep... Boop... you must be the new recruit. I was expecting you!",
        "The ship has been abandoned since the incident. Now we can finally...",
        "..... ..... .....!?",
        "BEEEEP... BOOOOP... OH NO! WE ARE UNDER ATACK!",
        "WE... ARE... ALL... GOING TO DIE!",
        "Ehrm... sorry about that.",
        "We need to protect the ship. I think it's time to show us what you've got!",
        "But before that, do you need me to explain the Spaceship's controls?",
        "Ok, here we go!",
        "Tap on the left side of the screen to move the left flipper...",
        "...and on the right side to move the right flipper.",
        "Piece of cake!",
        "Tap anywhere on the top of the screen if you need to PAUSE the action.",
        "And that's all there is to it. Have fun defeating the Invaders!"
        };
    /// <summary>
    /// Repeats the control lines of Level1Tutorial with capitalised key words and adds the launch
    /// instructions. The two arrays are independent, so editing one does not change the other.
    /// </summary>
    public static string[] ControlsTutorial = {
        "TAP on the left side of the screen to move the LEFT FLIPPER...",
        "...and on the right side to move the RIGHT FLIPPER.",
        "Piece of cake!",
        "TAP anywhere on the top of the screen if you need to PAUSE.",
        "And TAP on the Play button to RESUME.",
        "Nice! Now let me explain how to LAUNCH a BALL.",
        "TOUCH and HOLD to CHARGE.",
        "RELEASE to LAUNCH.",
        "That's all for now. Have fun defeating the Invaders!"
        };
    public static string[] MissionSelectTutorial = {
        "Great. BEEPING. Work. I'm impressed!",
        "You must be the new recruit, I was expecting you.",
        "My name is ASH and I've been running this ship since the incident...",
        "Now that you are here we can finally work on the MISSIONS HQ has assigned to us.",
        "To take on a new MISSION, TAP on this icon."
        };
    /// <summary>
    /// The 30-second duration in this dialogue is plain text. Nothing here links it to an actual
    /// saver ball duration or to SaverBallDurationUpgradeDescription.
    /// </summary>
    public static string[] PowerUpUsageTutorial = {
        "Hello your royal beepiness. I would like to show you something.",
        "Do you see this BUTTON?",
        "Great! If you PRESS it, I will LAUNCH a SAVER BALL.",
        "A SAVER BALL will prevent your other balls from falling between the FLIPPERS.",
        "Don't worry if you run out, we can always BUY more from HQ.",
        "The basic version lasts for 30 seconds, but you can always UPGRADE them in the SHOP.",
        "That's all, beep...boop..."
        };
    public static string[] HealBallUsageTutorial = {
        "GROSS! Is that ALIEN SPIT?",
        "Be careful. If our BASE is HIT, it'll get DAMAGED.",
        "Oh no, this PIECE over here has been DAMAGED!",
        "That's not good, BALLS could FALL through the cracks.",
        "TAP here to launch a HEAL BALL and partially REPAIR any DAMAGED pieces.",
        "Mmmmh, I wonder what happened to that other shipment... I gotta go call HQ."
        };
    public static string[] PowerUpEquipTutorial = {
        "You have two POWER UPS now!",
        "Let me to show you how to EQUIP one or the other.",
        "TAP here to open the POWER UP selection screen.",
        "And TAP on the EQUIP button to select the SAVER BALL.",
        "Easy, right? That way you can choose which POWER UPS you bring into a MISSION.",
        "I highly recommend we purchase a new POWER UP SLOT in the SHOP.",
        "With a SECOND SLOT we'll be able to use TWO POWER UPS at the same time."
        };
    public static string[] FireRobotThanks = {
        "Thanks for the help back there!",
        "I would have defeated that guy in no time anyway...",
        "I wonder what they were doing in the FRIENDLY SKIES. They never venture this far.",
        "What do you say we follow them?"
        };
    /// <summary>
    /// The 70000 points mentioned here is typed into the text. It matches Level7's ScoreTarget in
    /// MissionConfig only because both were written that way, so changing either one leaves the
    /// other out of step.
    /// </summary>
    public static string[] ExplainObjectivesTutorial = {
        "Looks like you're getting the hang of it! It's time I tell you about MISSION OBJECTIVES.",
        "See this over here? That's the CURRENT OBJECTIVE.",
        "This time it's pretty simple: SCORE 70000 POINTS in order to complete the MISSION.",
        "Pay attention, some MISSIONS have multiple OBJECTIVES. That's all, ASH-BOT out."
        };
    /// <summary>
    /// This scene also quotes 70000 points as fixed text, so it has to be kept in step with
    /// MissionConfig in the same way as ExplainObjectivesTutorial.
    /// </summary>
    public static string[] MissionExplainTutorial = {
        "Looks like you are getting the hang of it!",
        "I think you are ready to learn about MISSION OBJECTIVES.",
        "See this over here?",
        "Some MISSIONS require us to complete different OBJECTIVES.",
        "You can check those OBJECTIVES before the MISSION and prepare accordingly.",
        "Who knows beep boop, apparently this one's pretty simple: Score 70000 points...",
        "...I wonder who came up with that? HQ is not even trying.",
        "Well, I'll leave you to it. Great job so far, everyone is really happy to have you."
        };
    public static string[] FireRobotHostageTutorial = {
        "LET ME OUT! YOU... YOU... ALIEN SPIT!",
        "HEY YOU! OVER HERE! HELP!",
        "OH NO! HE'S BEEN CAPTURED!",
        "I know this guy, we have to help him Captain, please!",
        "That enemy looks tough. I wonder what will happen if you hit it's TAIL."
        };
   public static string[] FireBallTutorial = {
        "HOOOLD...",
        "...IT!",
        "WHOA WHOA WHOA, not so fast, it's my turn to show you what I can do.",
        "I'll cut through the enemy lines like fire through butter.",
        "...I don't think that's how it goes...",
        "Anyway, who cares, HERE WE GO!"
        };
    public static string[] AlienQueenStoryScene = {
        "Hey boss, what's that?",
        "Is that... is that..?",
        "THAT'S AN ALIEN QUEEN!",
        "Oh no, I heard about them, but never seen one so close.",
        "They are supposed to be ruthless.",
        "COMING SOON!!!"
        };

    /// <summary>
    /// Only the entry at index 2 contains a {0} placeholder. string.Format ignores extra arguments,
    /// so any entry can be formatted with a score and only index 2 changes: 40000 gives "Score
    /// 40000 points".
    /// </summary>
    public static string[] MissionDescription = {
        "Defeat all the enemies",
        "Collect all the coins",
        "Score {0} points",
        "Defeat the remaining enemies",
        "Defeat the Boss",
        "Defeat All the Pink Enemies"
        };

    /// <summary>
    /// Starts with a space so it can be appended straight onto an objective description, giving for
    /// example "Score 40000 points (optional)".
    /// </summary>
    public static string OptionalObjectiveText = " (optional)";
    public static string MissionCompletePanelTitle = "MISSION COMPLETE";
    public static string MissionFailedPanelTitle = "GAME OVER";
    public static string NoVideoAvailable = "No videos available";
    public static string VideoAvailable = "Watch a video";
    public static string FreeGame = "Free Game!";
    public static string WatchToPlay = "Watch a video";
    public static string ExtraBall = "Extra ball";
    public static string AlreadyWatched = "Already Watched";
    /// <summary>
    /// Singular and plural variants of the same message, so choosing between them by credit count
    /// is left to whatever formats them. For example, string.Format(MultipleCreditCost, 5) gives "3
    /// Extra balls! (5 Credits)".
    /// </summary>
    public static string SingleCreditCost = "3 Extra balls! ({0} Credit)";
    public static string MultipleCreditCost = "3 Extra balls! ({0} Credits)";

    public static string VideoForExtraBall = "Do you want to watch a video for 1 extra ball?";
    public static string PlayExtraBall = "Do you want to play an extra ball?";

    public static string EmailOrPassIncorrect = "EMAIL OR PASSWORD INCORRECT";
    public static string LogInError = "LOG IN FAILED";
    public static string PurchaseLocked = "LOCKED";
    public static string PurchasePurchased = "PURCHASED";

    //Cart Items
    public static string CreditPackTitle1 = "CREDIT PACK";
    public static string CreditPackTitle2 = "CREDIT PILE";
    public static string CreditPackTitle3 = "CREDIT BAG";
    public static string CreditPackTitle4 = "CREDIT BOX";
    public static string CreditPackTitle5 = "CREDIT CHEST";
    public static string InfiniteCreditsTitle = "INFINITE CREDITS";
    public static string SaverBallTitle = "SAVER BALL";
    public static string FireBallTitle = "FIRE BALL";
    public static string IceBallTitle = "ICE BALL";
    public static string HealBallTitle = "HEAL BALL";
    public static string RefCredTitle = "REFILL CREDITS";
    public static string ExtraSlotTitle = "EXTRA SLOT";
    public static string ThirdSlotTitle = "THIRD SLOT";
    public static string BaseLevelTwoTitle = "BASE LEVEL 2";
    public static string BaseLevelThreeTitle = "BASE LEVEL 3";
    public static string BaseLevelFourTitle = "BASE LEVEL 4";
    public static string SaverBallQuantityUpgradeTitle = "SAVER BALL QUANTITY";
    public static string FireBallQuantityUpgradeTitle = "FIRE BALL QUANTITY";
    public static string IceBallQuantityUpgradeTitle = "ICE BALL QUANTITY";
    public static string HealBallQuantityUpgradeTitle = "HEAL BALL QUANTITY";
    public static string SaverBallDurationUpgradeTitle = "SAVER BALL DURATION";
    public static string FireBallDurationUpgradeTitle = "FIRE BALL DURATION";
    public static string IceBallDurationUpgradeTitle = "ICE BALL DURATION";
    public static string HealBallRepairLevelUpgradeTitle = "HEAL BALL REPAIR LEVEL";
    public static string HolyBallTitle = "Holy Ball";
    public static string ContinueTitle = "Extra Credit";

    /// <summary>
    /// These upgrade descriptions quote per-level amounts as plain text. Nothing in this class ties
    /// the numbers to the values the upgrades actually apply.
    /// </summary>
    public static string SaverBallQuantityUpgradeDescription = "Increase Saver Ball Quantity by 1 per level";
    public static string FireBallQuantityUpgradeDescription = "Increase Fire Ball Quantity by 1 per level";
    public static string IceBallQuantityUpgradeDescription = "Increase Ice Ball Quantity by 1 per level";
    public static string HealBallQuantityUpgradeDescription = "Increase Heal Ball Quantity by 1 per level";
    public static string SaverBallDurationUpgradeDescription = "Increase Saver Ball Duration by 10 seconds per level";
    public static string FireBallDurationUpgradeDescription = "Increase Fire Ball Duration by 5 seconds per level";
    public static string IceBallDurationUpgradeDescription = "Increase Ice Ball Duration by 5 seconds per level";
    public static string HealBallRepairLevelUpgradeDescription = "Increase Heal Ball Restoration power by 1 per level";

    public static string HolyBallDescription = "One-time opportunity!";
    public static string ContinueDescription = "Get three extra balls";

    public static string TapToStartMission = "TAP here to start the MISSION.";
    public static string TapToDeploySaverBall = "Go ahead, PRESS this button to deploy a SAVER BALL!";

    public static string DontTouchText = "DON'T TOUCH IT!!!";

    //Result Texts
    public static string PurchaseSuccessTitle = "Thanks for your purchase!";
    public static string PurchaseSuccessDescription = "The new items have been added to your inventory.";

    /// <summary>
    /// Each result from here on is a Title field followed by a Description field with the same name
    /// stem, which is the only link between the two.
    /// </summary>
    public static string PurchaseFullTitle = "Item is Full!";
    public static string PurchaseFullDescription = "This Item is at full capacity. Have you tried Upgrading?";

    public static string PurchaseUpgradeMaxTitle = "Hurray!";
    public static string PurchaseUpgradeMaxDescription = "You've reached MAX level for this upgrade.";

    public static string PurchaseNotEnoughCoinsTitle = "Not enough coins!";
    public static string PurchaseNotEnoughCoinsDescription = "Oh no, looks like you are out of Coins. Tip: You can purchase Coin Packs in the Shop Tab.";

    public static string PurchaseNotFundedTitle = "Oh No!";
    public static string PurchaseNotFundedDescription = "Something went wrong.";

    /// <summary>
    /// This title, ExtraBallAwardedTitle and PurchaseContinueTitle share identical text but remain
    /// separate fields, so one can be reworded without touching the others.
    /// </summary>
    public static string RewardDuplicatedTitle = "Congrats!";
    public static string RewardDuplicatedDescription = "You have duplicated your coin reward for this level";

    public static string ExtraBallAwardedTitle = "Congrats!";
    public static string ExtraBallAwardedDescription = "You have been awarded an extra ball, use it wisely";

    public static string PurchaseContinueTitle = "Congrats!";
    public static string PurchaseContinueDescription = "You now have three extra balls, use them wisely"; 

    public static string CreditsRefillTitle = "Woohoo!";
    public static string CreditsRefillDescription = "Enjoy your free game!"; 

    public static string AdSkippedTitle = "Oh No!";
    public static string AdSkippedDescription = "The Ad has been Skipped! Try watching another one to get your reward"; 

    public static string AdFailedToLoadTitle = "Oh No!";
    public static string AdFailedToLoadDescription = "The Ad has failed to Load, enjoy a free game on us!"; 
    /// <summary>
    /// The templates from here through BadgeLevelTemplate each take the arguments shown in braces.
    /// PlayerLevelProgressTemplate needs two, so 30 and 100 give "30/100".
    /// </summary>
    public static string PlayerRankTemplate = "RANK: {0}";
    public static string PlayerLevelTemplate = "LEVEL: {0}";
    /// <summary>
    /// The percent sign is literal text after the placeholder, so a bare number such as 5 gives
    /// "+5% points". Passing a value that already contains a percent sign would print the sign
    /// twice.
    /// </summary>
    public static string PlayerLevelEffectTemplate = "+{0}% points";
    public static string PlayerLevelProgressTemplate = "{0}/{1}";
    public static string MaxLevel = "MAX LEVEL";
    public static string BadgeLevelTemplate = "Level: {0}";

    /// <summary>
    /// Each badge has a name field and an effect template. Every effect template takes one
    /// percentage argument, in the same way as PlayerLevelEffectTemplate.
    /// </summary>
    public static string ActivateLettersBadgeName = "ALPHABETIZER";
    public static string ActivateLettersBadgeEffectTemplate = "+{0}% points when activating all the Letters";

    public static string CollectStarsBadgeName = "ASTRONOMER";
    public static string CollectStarsBadgeEffectTemplate = "+{0}% points when collecting all the Stars";

    public static string CollectEnergyBadgeName = "ENERGY EFFICIENT";
    public static string CollectEnergyBadgeEffectTemplate = "+{0}% points for completing Energy missions";

    public static string MultiballBadgeName = "JUGGLER";
    public static string MultiballBadgeEffectTemplate = "+{0}% points for activating Multiball";

    /// <summary>
    /// These field names spell "Theatre", while TheaterCompleteText spells "Theater", so search for
    /// both spellings when renaming.
    /// </summary>
    public static string ClearTheatreBadgeName = "MOVIE CRITIC";
    public static string ClearTheatreBadgeEffectTemplate = "+{0}% points when destroying all Theater Seats";

    public static string GetPointsBadgeName = "POINTS TYCOON";
    public static string GetPointsBadgeEffectTemplate = "+{0}% points for accomplishing the Points mission";

    public static string HitTargetsBadgeName = "SHARP PINBALLER";
    public static string HitTargetsBadgeEffectTemplate = "+{0}% points when hitting all the Targets";

    public static string DefeatWormBadgeName = "WORM SLAYER";
    public static string DefeatWormBadgeEffectTemplate = "+{0}% points when defeating a Malworm";
}
