/*
 * A loading overlay that copies its parent's size every frame and can fade out. Fade runs a 0.5 s
 * ramp that takes alpha from 1 to 0 on both this image and the child "LoadingCore", then
 * deactivates the overlay. Show and Hide cancel any fade and restore full alpha.
 */
using UnityEngine;
using Client.Util;

public class LoadingEffect : MonoBehaviour {


    Counter _counter = new Counter(0.5f);

    void Awake() {
        _rect = GetComponent<RectTransform>();
        _image = GetComponent<UnityEngine.UI.Image>();
        _coreImage = transform.Find("LoadingCore").GetComponent<UnityEngine.UI.Image>();
    }

    // Update is called once per frame
    public void Update() {
        _rect.sizeDelta = transform.parent.GetComponent<RectTransform>().sizeDelta;

        if (_isFading)
        {
            // Alpha is computed before the counter advances, so the first fading frame is still
            // fully opaque.
            float alpha = 1 - _counter.GetPercentage();
            _SetAlpha(alpha);

            if (_counter.Increase(Time.deltaTime))
            {
                gameObject.SetActive(false);
                
            }
        }
    }

    public void Show(bool isShow)
    {
        _SetAlpha(1);
        _isFading = false;
        gameObject.SetActive(isShow);
    }

    public void Hide()
    {
        _SetAlpha(1);
        _isFading = false;
        gameObject.SetActive(false);
    }

    public void Fade()
    {
        // An inactive overlay gets no Update, so a fade started while inactive would never
        // progress.
        if (gameObject.activeInHierarchy)
        {
            _isFading = true;
            _counter.Reset();
        }
    }

    private void _SetAlpha(float alpha)
    {
        // Skips the colour writes when alpha has not changed. _lastAlpha starts at 0, so the first
        // call with 1 does write.
        if (!Mathf.Approximately(_lastAlpha, alpha))
        {
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, alpha);
            _coreImage.color = new Color(_coreImage.color.r, _coreImage.color.g, _coreImage.color.b, alpha);
        }

        _lastAlpha = alpha;
    }

    RectTransform _rect;
    RectTransform _parentRect;
    UnityEngine.UI.Image _image;
    UnityEngine.UI.Image _coreImage;

    bool _isFading = false;
    float _lastAlpha = 0;
}
