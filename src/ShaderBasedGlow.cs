/*
 * Toggles a glow on a UI Image: when on, it keeps the image's original material and its tweens
 * running; when off, it resets the color to GlowMax, drops the material and pauses the tweens. A
 * looping coroutine started in OnEnable reapplies that state every GlowDuration seconds and shows
 * RelatedIndicator only while the glow is on.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class ShaderBasedGlow : TrickBehaviour2D
{
    public Color GlowMax;
    public Color GlowMin;
    public float GlowDuration;
    public GameObject RelatedIndicator;

    Image _image;
    Material _originalMaterial;
    bool _enabled;
    bool _initialized;

    public override void Awake()
    {
        base.Awake();
        if (!_initialized)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        _enabled = true;
        _currentColor = GlowMax;
        _image = GetComponent<Image>();
        _originalMaterial = _image.material;
        _initialized = true;
    }

    Color _currentColor;

    public void SetGlowEnabled(bool enable)
    {
        // SetGlowEnabled may run before Awake, so initialization happens lazily in whichever comes
        // first.
        if(!_initialized)
        {
            Initialize();
        }

        _enabled = enable;
        RelatedIndicator.SetActive(enable);

        if(!_enabled)
        {
            _image.color = GlowMax;
            _image.material = null;
            _enabled = enable;
            _image.DOPause();
        }
        else
        {
            _image.material = _originalMaterial;
            _enabled = enable;

            _image.DOPlay();
        }
    }

    IEnumerator Glow()
    {
        while (true)
        {
            RelatedIndicator.SetActive(_enabled);

            if (_enabled)
            {
                _image.DOColor(GlowMax, GlowDuration);
            }
            else
            {
                _image.color = GlowMax;
                _image.material = null;
            }
            yield return new WaitForSeconds(GlowDuration);
        }
    }

    void OnEnable()
    {
        if (_image == null) return;

        // Unity stops coroutines when the object is disabled, so the loop is restarted on each
        // enable.
        StartCoroutine(Glow());

        if (_enabled)
        {
            _image.DOPlay();
        }
        else
        {
            _image.DOPause();
        }
    }
}
