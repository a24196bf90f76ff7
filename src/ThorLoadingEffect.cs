/*
 * Drives a loading indicator made of this Image and a child Image named LoadingCore. Show and Hide
 * make it fully opaque and change its visibility at once. Fade starts a fade-out that Update
 * advances each frame, and the object is deactivated when the counter completes. Both images share
 * one alpha, and _SetAlpha skips colour writes when the alpha has not changed.
 */
using Client.Util;
using UnityEngine;
using UnityEngine.UI;

// 加载动画效果
public class ThorLoadingEffect : MonoBehaviour
{
    private Image _coreImage;

    private Image _image;

    private RectTransform _rect;

    private RectTransform _parentRect;

    private bool _isFading;

    /// <summary>
    /// Fade length, advanced by Time.deltaTime in Update and reset by each Fade call.
    /// </summary>
    private Counter _counter = new Counter(0.5f);

    /// <summary>
    /// Starts at -1, which no real alpha matches, so the first _SetAlpha call always writes the
    /// colours.
    /// </summary>
    private float _lastAlpha = -1;

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _image = GetComponent<Image>();
        _coreImage = transform.Find("LoadingCore").GetComponent<Image>();
    }

    public void Update()
    {
        if(_isFading)
        {
            // 开始渐隐效果
            float alpha = 1 - _counter.GetPercentage();
            // For example, a quarter of the way through the counter the alpha is 1 - 0.25 = 0.75.
            _SetAlpha(alpha);
            if(_counter.Increase(Time.deltaTime))
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示加载效果
    /// </summary>
    /// <param name="isShow"></param>
    public void Show(bool isShow)
    {
        // Opacity is restored first, so an interrupted fade does not leave the indicator half
        // transparent.
        _SetAlpha(1);
        _isFading = false;
        this.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 隐藏加载效果, 会立刻停止显示并隐藏
    /// </summary>
    public void Hide()
    {
        _SetAlpha(1);
        _isFading = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 渐隐显示, 会由不透明渐变为透明, 并完成后隐藏
    /// </summary>
    public void Fade()
    {
        // Has no effect on an inactive object, so a hidden indicator is neither reactivated nor
        // faded.
        if(this.gameObject.activeInHierarchy)
        {
            _isFading = true;
            _counter.Reset();
        }
    }

    private void _SetAlpha(float alpha)
    {
        // 运动效果不直接使用, 需要减少很多不必要计算
        if (!Mathf.Approximately(_lastAlpha, alpha))
        {
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, alpha);
            _coreImage.color = new Color(_coreImage.color.r, _coreImage.color.g, _coreImage.color.b, alpha);
        }
        _lastAlpha = alpha;
    }
}
