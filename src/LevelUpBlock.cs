/*
 * Shows the player's rank, level, effect and XP progress, then animates the bar and XP counter
 * from the stats before a score is saved to the stats after it. AnimateScoreTally displays and
 * records the starting stats through SetInitialStats, saves the score, and then AnimateToNewStats
 * splits the gain into BarStep segments, one for each level touched. AnimateLevelUpStep tweens one
 * segment, and its completion runs PlayCountFinishEffects, which bounces the level labels and
 * starts the next segment. On the last segment it updates the rank text and badge. The tweens
 * ignore time scale through SetUpdate(true), and the waits use WaitForSecondsRealtime.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;


public class LevelUpBlock : TrickBehaviour2D {

    public TextMeshProUGUI PlayerRank;
    public TextMeshProUGUI PlayerLevel;
    public TextMeshProUGUI PlayerLevelProgress;
    public TextMeshProUGUI PlayerLevelEffect;
    public Image PlayerRankBadge;
    public Image PlayerLevelProgressBar;
    public Image PlayerRankBlockBg;
    public Transform ProgressBarRoot;
    

    /// <summary>
    /// Rebuilt on every AnimateScoreTally call and walked in index order by AnimateLevelUpStep and
    /// PlayCountFinishEffects.
    /// </summary>
    private List<BarStep> _barSteps;
    /// <summary>
    /// Rank read before the score is saved. It is overwritten with the new rank on the final step,
    /// so PlayRankInsigniaAppearance picks the new rank's badge.
    /// </summary>
    private GlobalDeclarations.PlayerRanks _initialRank;
    public Animator BadgeAnimator;
    private int _score;
    /// <summary>
    /// Keyed by label and filled on first use, so repeated bounces keep measuring from the same
    /// base size.
    /// </summary>
    private Dictionary<TextMeshProUGUI, float> _originalFontSizes = new Dictionary<TextMeshProUGUI, float>();
    

    /// <summary>
    /// Animates the score tally and show level up meter.
    /// Returns the time in seconds for the animation.
    /// </summary>
    public float AnimateScoreTally(int score){
        // Returned unchanged when the score is zero or when anything in the try block throws.
        float animationLength = GlobalDeclarations.ScoreTallyAnimationBaseLength;
        try {
            _barSteps = new List<BarStep>();
            // Stays off until PlayRankInsigniaAppearance turns it back on for a rank change.
            this.BadgeAnimator.enabled = false;
            _score = score;

            int initialLevel;
            float initialFill;
            int initialXP;
            // Must run before the save below, so the recorded level, fill and XP describe the
            // state before this score.
            SetInitialStats(out initialLevel, out _initialRank, out initialFill, out initialXP);

            //Saving the score without continues
            PinballCadetMissionManager.SaveNewScoreWithoutContinues( score);  
                    
            // A zero or negative score skips the animation and leaves the starting display as
            // SetInitialStats drew it.
            if( score > 0)
                animationLength = AnimateToNewStats(initialLevel, _initialRank, initialFill, initialXP);
        } catch( Exception){ }

        return animationLength;
    }

    
    /// <summary>
    /// Animates to new stats
    /// </summary>
    /// <param name="initialLevel"></param>
    /// <param name="initialRank"></param>
    /// <param name="initialFill"></param>
    /// <param name="initialXP"></param>
    /// <returns></returns>
    private float AnimateToNewStats(int initialLevel, GlobalDeclarations.PlayerRanks initialRank, float initialFill, int initialXP){
        //Get progression data
        int newLevel = ProgressionController.GetCurrentLevel( true);
        GlobalDeclarations.PlayerRanks newRank = ProgressionController.GetCurrentRank();
        int newEffect = ProgressionController.GetCurrentEffectPercentage();

        int levelXP; int requiredXP;
        // The new level, fill and XP are read after the save, so comparing them with the initial
        // values gives the gain to animate.
        float newFill = ProgressionController.GetProgressToNextLevel( out levelXP, out requiredXP);
        // An XP of -1 marks max level, so the bar target is forced full.
        if( levelXP == -1)
            newFill = 1f;

        // Zero means the bar moves within one level; otherwise one step is built for each level
        // boundary plus the final partial bar.
        int totalLevelDelta = newLevel - initialLevel;
        float totalFillLength = 0f;
        
        float maxAnimationLength = GlobalDeclarations.ScoreTallyAnimationBaseLength;

        if( totalLevelDelta == 0){
            //player won't level up
            if( levelXP == -1){
                return maxAnimationLength; //max level
            }

            // The single step below takes the whole base duration whatever the fill distance.
            totalFillLength = newFill - initialFill;
            
            //[FILL]
            BarStep first = new BarStep();
            first.fromFill = initialFill;
            first.toFill = newFill;
            first.stepDuration = maxAnimationLength;
            first.fromValue = initialXP;
            first.toValue = levelXP;
            // The XP cap of the current level, shown as the counter's denominator.
            first.nextLevelValue = ProgressionController.GetNextXPFromCurrentLevel( initialLevel);
            first.stepLevel = initialLevel;
            
            _barSteps.Add( first);

        }else {
            
            // Total distance measured in whole bars. For example, starting at 0.6 fill, gaining
            // two levels and ending at 0.3 gives 1 + 0.4 + 0.3 = 1.7 bars.
            totalFillLength = (totalLevelDelta - 1) + (1f - initialFill) + newFill;
            // Runs at half a second per bar, but never shorter than the base length. With 1.7 bars
            // that is 0.85 s, so the base length wins unless it is smaller.
            maxAnimationLength = totalFillLength / 2f > GlobalDeclarations.ScoreTallyAnimationBaseLength ? totalFillLength / 2f : GlobalDeclarations.ScoreTallyAnimationBaseLength;
            
            // Runs totalLevelDelta + 1 times. The first step fills to the top, any middle steps
            // are full bars from zero, and the last step rises from zero to newFill.
            for( int i = 0; i <= totalLevelDelta; ++i){

                BarStep step = new BarStep();
                
                if( i == 0){
                    //[LEVEL UP] start
                    step.fromFill = initialFill;
                    step.toFill = 1f;
                    // Each step's share of the time matches its share of the distance. In the 1.7
                    // example, this first step gets 0.4 / 1.7 of maxAnimationLength.
                    step.stepDuration = maxAnimationLength * ((1f - initialFill) / totalFillLength);
                    step.fromValue = initialXP;
                    step.stepLevel = initialLevel;
                    step.toValue = ProgressionController.GetNextXPFromCurrentLevel( initialLevel);
                    step.nextLevelValue = step.toValue;

                }else if( i == totalLevelDelta){
                    //[LEVEL UP] end
                    step.fromFill = 0f;
                    step.toFill = newFill;
                    step.stepDuration = maxAnimationLength * (newFill / totalFillLength);
                    step.fromValue = 0;
                    step.stepLevel = newLevel;
                    step.nextLevelValue = ProgressionController.GetNextXPFromCurrentLevel( newLevel);
                    // At max level the counter ends on the level's cap rather than on levelXP,
                    // which is -1 there.
                    step.toValue = newLevel == GlobalDeclarations.MaxLevel ? step.nextLevelValue: levelXP;

                }else{
                    // 1...n steps - does not count if it the last one (there is no n+1 step)
                    step.fromFill = 0f;
                    step.toFill = 1f;
                    step.stepDuration = maxAnimationLength * (1f / totalFillLength);
                    step.fromValue = 0;
                    // Middle steps count up from the level after the initial one.
                    step.stepLevel = initialLevel + i;
                    step.toValue = ProgressionController.GetNextXPFromCurrentLevel( step.stepLevel);
                    step.nextLevelValue = step.toValue;               
                }
                _barSteps.Add( step);
            }
        }
        
        // Starts the step chain and returns at once. The returned length does not include the
        // half-second pause before the first step.
        StartCoroutine(AnimateLevelUpStep(0));

        return maxAnimationLength;
    }

    private IEnumerator AnimateLevelUpStep( int stepIndex){

        // Only the first step waits, in real time, before the bar starts moving.
        if( stepIndex == 0)
            yield return new WaitForSecondsRealtime( 0.5f);

        BarStep step = _barSteps[stepIndex];

        // Locals captured by the tween closures. The tween writes each interpolated value back
        // into them.
        float fromFill = step.fromFill;
        float toFill = step.toFill;
        
        // The fill tween and the counter tween run in parallel for the same duration. Only the
        // counter tween's completion moves on to the next step.
        DOTween.To( () => fromFill, x => fromFill = x, toFill, step.stepDuration).OnUpdate( () => {
            UpdateBarFill( fromFill);
        }).SetUpdate( true);

        int from = step.fromValue;
        int to = step.toValue;

        // The counter is tweened as an int, so the label shows whole XP values against the step's
        // cap.
        DOTween.To( () => from, x => from = x, to, step.stepDuration).OnUpdate( () => {
            UpdateExperience(from, step.nextLevelValue);
        }).OnComplete( () => {
            PlayCountFinishEffects( stepIndex);
        }).SetUpdate( true);        
    }

    private void UpdateBarFill( float newFill){

        PlayerLevelProgressBar.fillAmount = newFill;
    }

    private void UpdateExperience(int newScore, int maxScore){

        PlayerLevelProgress.text = string.Format(GlobalStrings.PlayerLevelProgressTemplate, newScore, maxScore);
    }

    IEnumerator PlayRankInsigniaAppearance(){

        float fadeOutDuration = 0.5f;
        PlayerRankBadge.DOFade( 0, fadeOutDuration).SetUpdate( true);
        PlayerRankBadge.transform.DOScale( 0f, fadeOutDuration).SetUpdate( true);
        
        yield return new WaitForSecondsRealtime( fadeOutDuration);

        // Reads _initialRank after PlayCountFinishEffects has replaced it with the new rank, and
        // swaps the sprite once the badge has faded and shrunk to nothing.
        PlayerRankBadge.sprite = ProgressionController.Instance.BadgeLevelSprite[ (int)_initialRank];

        this.BadgeAnimator.enabled = true;
        // Plays the controller's first clip from its start.
        AnimationClip animation = this.BadgeAnimator.runtimeAnimatorController.animationClips[0];
        
        this.BadgeAnimator.Play(animation.name, 0, 0f);

    }

    void AnimateText( TextMeshProUGUI text, float sizeIncrease) {
        // Each label's own size, kept from its first animation, so a bounce that starts before the
        // last one settles still returns to it.
        float originalFontSize;
        if( !_originalFontSizes.TryGetValue( text, out originalFontSize))
            _originalFontSizes[text] = originalFontSize = text.fontSize;

        float fromSize = originalFontSize;
        // The grow target is always relative to the cached size, not to the current, possibly
        // enlarged size.
        float toSize = originalFontSize * sizeIncrease;

        // Grows the label over 0.2 s, then RestoreFontSize shrinks it back over 0.3 s.
        DOTween.To( () => fromSize, x => fromSize = x, toSize, 0.2f).OnUpdate( () => {
            UpdateFontSize( fromSize, text);
        }).SetEase( Ease.OutBounce)
            .OnComplete(()=> {
                RestoreFontSize( originalFontSize, text);
        }).SetUpdate( true);
    }

    void RestoreFontSize( float fontSize, TextMeshProUGUI text){
        // Starts from whatever size the label has now, so a restore that begins mid-bounce still
        // ends at the cached size.
        float fromSize = text.fontSize;

        DOTween.To(() => fromSize, x => fromSize = x, fontSize, 0.3f).OnUpdate( () => {
            UpdateFontSize( fromSize, text);
        }).SetEase( Ease.OutBounce).SetUpdate( true);
    }

    void UpdateFontSize( float fontSize, TextMeshProUGUI text){
        text.fontSize = fontSize;
    }


    /// <summary>
    /// Runs when a step's counter tween completes, and decides whether to celebrate a level-up and
    /// whether to chain another step.
    /// </summary>
    void PlayCountFinishEffects( int stepIndex){

        BarStep step = _barSteps[ stepIndex];
        // This exact comparison works because full steps set toFill to exactly 1f. The label shows
        // the level just reached, stepLevel + 1; the full last step at max level gains none.
        if( step.toFill == 1f && step.stepLevel < GlobalDeclarations.MaxLevel){
            //animate level up labels
            AnimateText(PlayerLevel, 1.3f);
            AnimateText(PlayerLevelEffect, 1.3f);

            PlayerLevel.text = string.Format(GlobalStrings.PlayerLevelTemplate, (step.stepLevel + 1).ToString().ToUpper());
            PlayerLevelEffect.text = string.Format(GlobalStrings.PlayerLevelEffectTemplate, (step.stepLevel + 1).ToString().ToUpper());
            
            MusicManager.Instance.PlayLevelUpSound();
        }

        // The last step handles rank and punch effects. Any earlier step starts the next one, so
        // the steps run strictly one after another.
        if( stepIndex == _barSteps.Count - 1){

            // Compared with the rank recorded before the save, so a rank change shows only once,
            // at the end of the tally.
            GlobalDeclarations.PlayerRanks newRank = ProgressionController.GetCurrentRank();
            if( _initialRank != newRank){

                _initialRank = newRank;

                AnimateText(PlayerRank, 1.7f);
                PlayerRank.text = string.Format(GlobalStrings.PlayerRankTemplate, newRank.ToString().ToUpper());

                StartCoroutine(PlayRankInsigniaAppearance());

            }
            // ADDED SCORE
            
            if( _score > 0){
                // Gives the bar a short scale punch when the tally ends.
                ProgressBarRoot.DOPunchScale(Vector3.one * 0.2f, 0.3f, 0, 0.05f).SetUpdate( true);
            }
        }else {
            StartCoroutine( AnimateLevelUpStep (stepIndex + 1));
        }
    }

    /// <summary>
    /// Fills every label, sprite and the bar from current progression data, and hands the same
    /// values back as the animation's starting point.
    /// </summary>
    private void SetInitialStats( out int initialLevel, out GlobalDeclarations.PlayerRanks initialRank, out float initialFill, out int initialXP){

        GlobalDeclarations.PlayerRanks currentRank = ProgressionController.GetCurrentRank();

        int currentLevel = ProgressionController.GetCurrentLevel(false);
        int currentEffect = ProgressionController.GetCurrentEffectPercentage();

        PlayerRank.text = string.Format(GlobalStrings.PlayerRankTemplate, currentRank.ToString().ToUpper());
        PlayerLevel.text = string.Format(GlobalStrings.PlayerLevelTemplate, currentLevel.ToString().ToUpper());
        PlayerLevelEffect.text = string.Format(GlobalStrings.PlayerLevelEffectTemplate, currentEffect.ToString().ToUpper());

        PlayerRankBadge.sprite = ProgressionController.Instance.BadgeLevelSprite[ (int)currentRank];
        PlayerRankBlockBg.sprite = ProgressionController.Instance.BlockRankBgSprite[ (int)currentRank];

        int levelXP; int requiredXP;
        float currentFill = ProgressionController.GetProgressToNextLevel( out levelXP, out requiredXP);
        
        // An XP of -1 shows the max-level text and a full bar instead of a count.
        if( levelXP != -1){
            PlayerLevelProgress.text = string.Format(GlobalStrings.PlayerLevelProgressTemplate, levelXP, requiredXP);
            PlayerLevelProgressBar.fillAmount = currentFill;
        }else {
            PlayerLevelProgress.text = GlobalStrings.MaxLevel;
            PlayerLevelProgressBar.fillAmount = 1f;
        }

        initialLevel = currentLevel;
        initialRank = currentRank;
        // Read back from the bar, so at max level the starting fill is 1.
        initialFill = PlayerLevelProgressBar.fillAmount;

        // The starting counter value comes from levelXP, read before the score is saved.
        initialXP = levelXP;
    }


    /// <summary>
    /// One bar segment: the fill range, the XP counter range with its cap, the level it belongs to,
    /// and its share of the total duration.
    /// </summary>
    public class BarStep{
        public int fromValue;
        public int toValue;
        public int nextLevelValue;
        public int stepLevel;
        public float fromFill;
        public float toFill;
        public float stepDuration;
    }

}
