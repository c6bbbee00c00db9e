/*
 * Cycles through a sprite array on every collision. It starts at StartingIndex and wraps back to 0
 * after the last sprite.
 */
using UnityEngine;

public class ChangeableColorBumper : TrickBehaviour2D
{
    public Sprite[] BumperSprites;

    public int StartingIndex;
    private int _currentIndex;
    private int _maxIndex;
    void Start()
    {
        _currentIndex = StartingIndex;
        spriteRenderer.sprite = BumperSprites[_currentIndex];
        _maxIndex = BumperSprites.Length - 1;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // With three sprites, index 2 wraps to 0.
        _currentIndex = (_currentIndex + 1) > _maxIndex ? 0 : _currentIndex + 1;
        spriteRenderer.sprite = BumperSprites[_currentIndex];
    }
}
