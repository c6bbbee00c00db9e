/*
 * Keeps the Animator and Image hidden until Delay real-time seconds after each enable. It then
 * shows the Image and plays the controller's first clip once from its start, and disables the
 * Animator when that clip's length has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnimatorEnabler : TrickBehaviour2D
{
    public float Delay;
    
    private Animator _animator;
    private Image _image;

    public override void Awake()
    {
        base.Awake();
        _animator = GetComponent<Animator>();
        _animator.enabled = false;

        _image = GetComponent<Image>();
        _image.enabled = false;
    }

    void OnEnable ()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.enabled = false;
        StartCoroutine( EnableAnimatorIn( Delay ) );
    }

    IEnumerator EnableAnimatorIn( float delay )
    {
        // A realtime wait, so the delay ignores Time.timeScale.
        yield return new WaitForSecondsRealtime( delay );
        
        _image.enabled = true;
        _animator.enabled = true;

        // Only the first clip is played, and its length sets how long the Animator stays enabled.
        var animation = _animator.runtimeAnimatorController.animationClips[0];

        _animator.Play( animation.name ,0, 0);
        yield return new WaitForSecondsRealtime(animation.length);

        _animator.enabled = false;

    }
}
