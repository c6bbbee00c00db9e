/*
 * Drives the power panel's animator and turns the saver-ball power into its animation, delaying it
 * when a saver ball is already active.
 */
using UnityEngine;
using ControllerManagement;

public class PowerPanelController : TrickBehaviour2D
{
    public static PowerPanelController Instance;
    public static bool IsWaitingForPowerUpUsage;

    public static GameObject SaverBallRoot;
    public static GameObject SaverBall;
    private bool _menuEntrancePlayed;

    public override void Awake()
    {
        base.Awake();
        Instance = this;

        // Starts the controller's second clip from its first frame, so the clip order in the
        // animator controller decides which animation runs.
        animator.Play(animator.runtimeAnimatorController.animationClips[1].name, 0, 0);
    }

    public void ConvertToSpecialBall(GlobalDeclarations.PowerUps selectedPower, bool InfiniteTime=false)
    {
        if(selectedPower!= GlobalDeclarations.PowerUps.SaverBall)
        {
            return;
        }

        float delay = 0;

        if (SaverBallRoot.activeSelf)
        {
            SaverBallRoot.GetComponent<SaverBall>().FastDisable();
            // A saver ball already in play is fast-disabled and the new animation waits 0.55 s;
            // otherwise the animation starts with no delay.
            delay = 0.55f;
        }

        AnimationsManager.Instance.PlaySaverBallAnimation(delay);
    }

    public void AnimateMenuEntrance()
    {
        // The entrance clip plays at most once per instance.
        if (!_menuEntrancePlayed) { 
            animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
        }
        _menuEntrancePlayed = true;
    }

    public void AnimateMenuExit()
    {
        Destroy(gameObject);
    }

}
