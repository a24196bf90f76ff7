/*
 * A singleton notice that starts hidden. Show chooses which of its two images is visible. While it
 * is active, Update treats a mouse button release, a headset button release or a handle click
 * release as a click. Only the Warning type reacts: it finds "StartSceneObject", calls
 * ApplicationStart and hides itself. NoLogin and None ignore clicks.
 */
using UnityEngine;
using TalriRix.Util;
using UnityEngine.UI;
using Client.Util;

public class WarningUI : MonoBehaviour 
{
    void Awake()
    {
        LogUtil.LogWithPrefix("WarningUI Awake!");
        _displayText = transform.Find("Panel/richtext").GetComponent<Text>();
        _titleText = transform.Find("Panel/Text").GetComponent<Text>();
        _warningImage = transform.Find("Panel/BackgroundImage").GetComponent<Image>();
        _noLoginImage = transform.Find("Panel/NoLoginImage").GetComponent<Image>();
        // Deactivated only after all lookups, and Instance is set anyway, so Show can be called on
        // the hidden object.
        gameObject.SetActive(false);
        Instance = this;
        TalriRixUtil.SetIntoNoTimeWarpLayerRecursively(this.gameObject);

    }

    public enum ShowType
    {
        /// <summary>
        /// None shows neither image, and clicks do nothing.
        /// </summary>
        None,    
        Warning,
        NoLogin,
    }

    public void Show(ShowType showType)
    {
        _warningImage.gameObject.SetActive(showType == ShowType.Warning);
        _noLoginImage.gameObject.SetActive(showType == ShowType.NoLogin);

        _showType = showType;
        gameObject.SetActive(true);
    }

    public static WarningUI Instance
    {
        get;
        private set;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void _OnUpdownScroll(bool isUp)
    {
        _titleText.text = "_OnUpdownScroll isUp: " + isUp;
    }

    void _OnLeftRightScroll(bool isLeft)
    {
        _titleText.text = "_OnLeftRightScroll isLeft: " + isLeft;
    }

    void Update()
    {
        
        // The handle adapter may be absent, so its click counts only when an instance exists.
        _hasMouseClick = Input.GetMouseButtonUp(0) || InputManager.HmdButtonUp || (null != Client.SDK.HandleInputAdapter.Instance && Client.SDK.HandleInputAdapter.Instance.ClickButtonUp);

        if (_hasMouseClick)
        {
            _StartApplication();
        }
    }

    private void _StartApplication()
    {
        if (_showType == ShowType.Warning)
        {
            // "StartSceneObject" must exist with a StartSceneScript, or this lookup fails.
            StartSceneScript startSceneScript = GameObject.Find("StartSceneObject").GetComponent<StartSceneScript>();
            startSceneScript.ApplicationStart();
            _hasStartLauncher = true;
            gameObject.SetActive(false);
        }
    }

    private bool _hasStartLauncher = false;
    private bool _hasMouseClick;
    private int _counter = 0;

    private Text _displayText;
    private Text _titleText;

    private Image _warningImage;
    private Image _noLoginImage;
    private ShowType _showType = ShowType.None;
}
