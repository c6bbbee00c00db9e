/*
 * Maps a purchase result to a title and description pair from GlobalStrings and writes the pair
 * into the pop-up's two labels. It keeps no state of its own, so each SetStatus call fully
 * replaces the text left by the previous one.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The purchase-status pop-up's text: a title and a description for each purchase result.
/// </summary>
public class PurchaseResultDialog : TrickBehaviour2D
{
	/// <summary>
	/// Both labels must be assigned before SetStatus runs; the method sets their text with no null
	/// check, so a missing label throws.
	/// </summary>
	public TextMeshProUGUI TitleLabel;
	public TextMeshProUGUI DescriptionLabel;

	/// <summary>
	/// Fills both labels from the GlobalStrings pair of that result; both credit refills share the
	/// CreditsRefill pair.
	/// </summary>
	public void SetStatus(GlobalDeclarations.PurchaseResult result)
	{
		// Both are assigned on every path of the switch, default included, so the compiler accepts
		// the label writes after it.
		string title;
		string description;

		switch (result)
		{
			case GlobalDeclarations.PurchaseResult.PurchaseSuccess:
				title = GlobalStrings.PurchaseSuccessTitle;
				description = GlobalStrings.PurchaseSuccessDescription;
				break;
			case GlobalDeclarations.PurchaseResult.PurchaseFull:
				title = GlobalStrings.PurchaseFullTitle;
				description = GlobalStrings.PurchaseFullDescription;
				break;
			case GlobalDeclarations.PurchaseResult.PurchaseUpgradeMax:
				title = GlobalStrings.PurchaseUpgradeMaxTitle;
				description = GlobalStrings.PurchaseUpgradeMaxDescription;
				break;
			case GlobalDeclarations.PurchaseResult.PurchaseNotEnoughCoins:
				title = GlobalStrings.PurchaseNotEnoughCoinsTitle;
				description = GlobalStrings.PurchaseNotEnoughCoinsDescription;
				break;
			case GlobalDeclarations.PurchaseResult.RewardDuplicated:
				title = GlobalStrings.RewardDuplicatedTitle;
				description = GlobalStrings.RewardDuplicatedDescription;
				break;
			case GlobalDeclarations.PurchaseResult.ExtraBallAwarded:
				title = GlobalStrings.ExtraBallAwardedTitle;
				description = GlobalStrings.ExtraBallAwardedDescription;
				break;
			case GlobalDeclarations.PurchaseResult.PurchaseContinue:
				title = GlobalStrings.PurchaseContinueTitle;
				description = GlobalStrings.PurchaseContinueDescription;
				break;
			case GlobalDeclarations.PurchaseResult.CreditsRefillVideo:
			case GlobalDeclarations.PurchaseResult.CreditsRefillSocial:
				title = GlobalStrings.CreditsRefillTitle;
				description = GlobalStrings.CreditsRefillDescription;
				break;
			case GlobalDeclarations.PurchaseResult.AdSkipped:
				title = GlobalStrings.AdSkippedTitle;
				description = GlobalStrings.AdSkippedDescription;
				break;
			case GlobalDeclarations.PurchaseResult.AdFailedToLoad:
				title = GlobalStrings.AdFailedToLoadTitle;
				description = GlobalStrings.AdFailedToLoadDescription;
				break;
			default:
				// PurchaseNotFunded, and any result without a pair of its own.
				title = GlobalStrings.PurchaseNotFundedTitle;
				description = GlobalStrings.PurchaseNotFundedDescription;
				break;
		}

		// Title and description always come from the same case, so the pop-up never shows the
		// title of one result with the description of another.
		TitleLabel.text = title;
		DescriptionLabel.text = description;
	}
}
