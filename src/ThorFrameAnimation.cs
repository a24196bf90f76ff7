/*
 * Plays a frame animation on this object's Image by loading sprites named from a path prefix plus
 * a two-digit index from Resources. Nothing plays until Show sets the prefix, frame count and
 * rate.
 */
using Client.Util;
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.UI;


/// <summary>
/// 序列帧动画
/// </summary>
public class ThorFrameAnimation : MonoBehaviour
{
    private Image _animationImage;
    private Counter _frameCount = new Counter(1);
    private int _currentFrameIndex;
    private int _maxFrameCount = 1;
    private string _framePath;
    private bool _isShow = false;
    private void Awake()
    {
        _animationImage = GetComponent<Image>();
    }

    private void Update()
    {
        if (!_isShow) return;
        if (_frameCount.Increase(Time.deltaTime))
        {
            _animationImage.sprite = Resources.Load<Sprite>(_framePath + Formatter.TwoDigit(_currentFrameIndex));
            // Modulo wraps the index, so with 3 frames it runs 0, 1, 2, 0.
            _currentFrameIndex = (_currentFrameIndex + 1) % _maxFrameCount;
            _frameCount.Reset();
        }
    }

    public void Show(string framePath,int maxFrameCount,int frameRate = 30)
    {
        _framePath = framePath;
        _maxFrameCount = maxFrameCount;
        _isShow = true;
        _frameCount.Refine(1f / frameRate);
    }
}
