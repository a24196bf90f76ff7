/*
 * On the release of a mouse click, the HMD button or the handle's click, shows the brief
 * controller UI with its recenter button when the gaze pointer is not over a UI object.
 */
using Client.SDK;
using Client.UI.Disc;
using UnityEngine;
using TalriRix.Util;

public class HomeInputManager : MonoBehaviour
{

    private GazeInputModule _gazeInputModule;

    // Use this for initialization
    void Start()
    {
        _gazeInputModule = GetComponent<GazeInputModule>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0)
            || InputManager.HmdButtonUp
            || (null != HandleInputAdapter.Instance && HandleInputAdapter.Instance.ClickButtonUp))
        {
            // Pointer id 0 is checked on the gaze input module found in Start, and the UI is shown
            // only if BriefControllerUI.Instance exists.
            if (!_gazeInputModule.IsPointerOverGameObject(0)
                && null != BriefControllerUI.Instance)
            {
                BriefControllerUI.Instance.Show(true, BriefControllerUI.ShowButtonType.Recenter);
            }
        }
    }
}
