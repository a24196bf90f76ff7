/*
 * Shows or hides the object named "sphere" using a pair of buttons, only one of which is visible
 * at a time. _isLightOn starts true, so the off button shows first. Outside the home scene the
 * sphere is never looked up and stays null, so both clicks leave the scene unchanged, though the
 * off click still records its count.
 */
using Client.ByAndroid.Bridge;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Client.UI.Extension
{
    public class LightStateBtn : MonoBehaviour
    {
        private Button _lightOnBtn;
        private Button _lightOffBtn;

        private GameObject _sphereGameObject;

        private bool _isLightOn = true;

        private void Awake()
        {
            _lightOnBtn = transform.Find("LightOnBtn").GetComponent<Button>();
            _lightOffBtn = transform.Find("LightOffBtn").GetComponent<Button>();

            _lightOnBtn.onClick.AddListener(_OnClickLightOnButton);
            _lightOffBtn.onClick.AddListener(_OnClickLightOffButton);
        }

        private void Start()
        {
            if (SceneUtil.IsHomeScene)
            {
                // Looked up once in Start, and only in the home scene.
                _sphereGameObject = GameObject.Find("sphere");
            }
        }

        private void OnEnable()
        {
            _RefreshButtonState();
        }

        private void _OnClickLightOnButton()
        {
            if (null != _sphereGameObject)
            {
                _sphereGameObject.SetActive(true);
                // This flips the flag instead of setting it, which relies on each button being
                // visible only in the matching state, so the flag stays in step with the sphere.
                _isLightOn = !_isLightOn;
                _RefreshButtonState();
            }
        }

        private void _OnClickLightOffButton()
        {
            // The count is recorded before the null check, so it is logged even when there is no
            // sphere.
            UnityAndroidBridge.RecordCount(Constants.CATEGORY_PLAYER, Constants.KEY_PLAYER_BGP_OFF_BT);
            if (null != _sphereGameObject)
            {
                _sphereGameObject.SetActive(false);
                _isLightOn = !_isLightOn;
                _RefreshButtonState();
            }
        }

        private void _RefreshButtonState()
        {
            _lightOffBtn.gameObject.SetActive(_isLightOn);
            _lightOnBtn.gameObject.SetActive(!_isLightOn);
        }
    }
}
