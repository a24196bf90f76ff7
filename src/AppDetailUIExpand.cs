/*
 * Shows the current app's description in a scrollable text panel. Scroll input from
 * HandleInputAdapter moves the scrollbar, and any click (mouse, headset button or handle click)
 * closes the panel by asking SceneUtil to show the app detail view. The scroll handler is attached
 * only while the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TalriRix.Data;
using Client.SDK;

public class AppDetailUIExpand : MonoBehaviour
{
    public static AppDetailUIExpand Instance;
    public Text ContentText;
    public Scrollbar Scroll;

    private void Awake()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        if (null != Client.SDK.HandleInputAdapter.Instance)
        {
            Client.SDK.HandleInputAdapter.Instance.OnUpdownScroll += _OnUpdownScroll;
        }
    }
    private void OnDisable()
    {
        if (null != Client.SDK.HandleInputAdapter.Instance)
        {
            Client.SDK.HandleInputAdapter.Instance.OnUpdownScroll -= _OnUpdownScroll;
        }
    }
    private void _OnUpdownScroll(float deltaY, float deltaTime)
    {
        // deltaY is added straight to the scrollbar position, so the handle adapter's scroll units
        // set the scroll speed.
        Scroll.value += deltaY;
    }

    public void Update()
    {
        bool click = Input.GetMouseButtonUp(0)
            || TalriRix.Util.InputManager.HmdButtonUp ||
            (null != HandleInputAdapter.Instance && HandleInputAdapter.Instance.ClickButtonUp);
        if (click)
        {
            CloseSelf();
        }
    }

    public void CloseSelf()
    {
        Client.Util.SceneUtil.Show(Client.Util.SceneUtil.UIType.AppDetail, true);
    }

    public void updateAppDetailInfo()
    {
        if(AppDetailUI.Instance != null)
        {
            // The text is copied once, so it must be called again whenever AppDetailUI switches to
            // another app.
            ContentText.text = AppDetailUI.Instance.GetAppDescString();
        }
    }
}
