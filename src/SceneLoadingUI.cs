/*
 * A persistent loading overlay drawn on two canvases, one per eye. Awake caches the canvases and
 * background images, registers Instance and hides itself. Show attaches both canvases to the SDK's
 * current eye cameras and logs their layout before activating; hiding only deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.SDK;
using Client.Util;

public class SceneLoadingUI : MonoBehaviour
{
    private Canvas _leftCanvas;
    private Canvas _rightCanvas;
    private Image _leftBackGroundImage;
    private Image _rightBackGroundImage;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        _leftCanvas = transform.Find("LeftLoadingCanvas").GetComponent<Canvas>();
        _rightCanvas = transform.Find("RightLoadingCanvas").GetComponent<Canvas>();
        _leftBackGroundImage = transform.Find("LeftLoadingCanvas/BackGroundImage").GetComponent<Image>();
        _rightBackGroundImage = transform.Find("RightLoadingCanvas/BackGroundImage").GetComponent<Image>();

        Instance = this;
        Show(false);
    }

    /// <summary>
    /// Clearing Instance here means it never points at a destroyed overlay.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
    }

    public static SceneLoadingUI Instance { get; private set; }

    public void Show(bool isShow)
    {
        if (isShow)
        {
            // Cameras are looked up on every show, so a null result from the adapter leaves that
            // canvas without a world camera.
            _leftCanvas.worldCamera = SDKAdapter.Instance.GetLeftCamera();
            _rightCanvas.worldCamera = SDKAdapter.Instance.GetRightCamera();
            LogUtil.LogWithPrefix("_leftCanvas plane distance: " + _leftCanvas.planeDistance, "Player Log: ");
            LogUtil.LogWithPrefix("_leftBackGroundImage size: " + _leftBackGroundImage.rectTransform.sizeDelta, "Player Log: ");
        }
        gameObject.SetActive(isShow);
    }
}
