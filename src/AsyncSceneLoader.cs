/*
 * Switches Unity scenes asynchronously from one object that survives scene loads, and keeps a yaw
 * and pitch offset applied to the camera root afterwards. A load request stores its index and
 * callback and may wait for a launcher fade. It then shows a loading screen, loads the scene in a
 * coroutine, hides the screen and runs the callback. After each load the object named "MiCamera"
 * is found again and any rotation queued with SetRelativeRotationLater takes effect. From then on
 * LateUpdate sets that root's rotation every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Client.ByAndroid.Bridge;
using Client.SDK;
using Client.UI.Thor;
using Client.Util;

/// <summary>
/// 加载场景的方式
/// </summary>
public enum Mode
{
    // 外部(2D桌面等)要求打开launcher
    ExternalCall,
}

public class AsyncSceneLoader : MonoBehaviour
{
    public static AsyncSceneLoader Instance { get; private set; }

    /// <summary>
    /// Held in fields because the fade callback takes no arguments, so a second LoadScene before
    /// the fade ends overwrites both.
    /// </summary>
    private int _sceneIndex;
    private System.Action _sceneLoaded;

    private GameObject _currentCameraRoot;
    private Quaternion _relativeRotation = Quaternion.identity;
    private Quaternion _preSetRelativeRotation = Quaternion.identity;
    /// <summary>
    /// Selects the Thor loading screen for the first load only and is cleared once that load
    /// finishes.
    /// </summary>
    private bool _isFirstStart = true;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public void LoadScene(int sceneIndex, System.Action OnSceneLoaded)
    {
        LogUtil.LogWithPrefix("AsyncSceneLoader LoadScene sceneIndex: " + sceneIndex.ToString(), "Microlog Obdator: ");
        _sceneIndex = sceneIndex;
        _sceneLoaded = OnSceneLoaded;
        // The first loading scene should by handle by launcher
        if (SceneUtil.IsLauncher)
        {
            SceneUtil.startFadeOutAll(afterFadeComplete);
        }
        else
        {
            afterFadeComplete();
        }
    }

    /// <summary>
    /// 跳转：加载场景后显示SceneUtil.CurrentUIType指定的界面
    /// </summary>
    public void LoadScene(int sceneIndex)
    {
        LoadScene(sceneIndex, () => SceneUtil.Show(SceneUtil.CurrentUIType));
    }

    /// <summary>
    /// 外部调用打开launcher：回到launcher场景并显示桌面
    /// </summary>
    public void LoadScene(Mode mode)
    {
        // The desktop UI type is set before loading so the callback from LoadScene(int) shows it
        // once the scene is in.
        SceneUtil.CurrentUIType = SceneUtil.UIType.Desktop;
        LoadScene(3);
    }

    private void afterFadeComplete()
    {
        LogUtil.LogWithPrefix("Load Scene start frameCount: " + Time.frameCount.ToString(), "Microlog Obdator: ");
        if (_isFirstStart)
        {
            ThorSceneLoadingUI.Instance.Show(true);
        }
        else
        {
            SceneLoadingUI.Instance.Show(true);
        }
        StartCoroutine(WaitForSceneLoaded(_sceneIndex, _sceneLoaded));
    }

    IEnumerator WaitForSceneLoaded(int sceneIndex, System.Action OnSceneLoaded)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneIndex);
        yield return async;

        LogUtil.LogWithPrefix("Loading complete as frameCount: " + Time.frameCount.ToString(), "Microlog Obdator: ");
        if (_isFirstStart)
        {
            ThorSceneLoadingUI.Instance.Show(false);
        }
        else
        {
            SceneLoadingUI.Instance.Show(false);
        }
        _isFirstStart = false;
        if (OnSceneLoaded != null)
        {
            OnSceneLoaded();
        }

        _currentCameraRoot = GameObject.Find("MiCamera");
        // Moves a pending rotation into effect and clears it, so it applies to the next load only.
        if (_preSetRelativeRotation != _relativeRotation)
        {
            _relativeRotation = _preSetRelativeRotation;
            _preSetRelativeRotation = Quaternion.identity;
        }
    }


    /// <summary>
    /// override camera rotation
    /// </summary>
    public void LateUpdate()
    {

        // An identity offset means no override, so the camera root is left alone, as it also is
        // while the camera is locked.
        if (_relativeRotation != Quaternion.identity && _currentCameraRoot != null && !SDKAdapter.Instance.IsCameraLocked())
        {

            MiTransform eyeTransform = VrManager.Instance.Hmd.GetEyeTransform(Eyes.Left);
            // The offset is applied on top of the left eye's rotation, so a 90 degree yaw offset
            // turns the view 90 degrees from wherever the headset points.
            _currentCameraRoot.transform.localRotation = _relativeRotation * eyeTransform.Rotation;

        }
    }

    public void SetRelativeRotationLater(Quaternion relativeRotation)
    {
        // Drops roll: euler angles (10, 90, 15) become (10, 90, 0), and the result takes effect at
        // the end of the next scene load.
        Vector3 euler = relativeRotation.eulerAngles;
        euler.z = 0;
        _preSetRelativeRotation = Quaternion.Euler(euler);
    }

    public void SetRelativeRotationNow(Quaternion relativeRotation)
    {
        Vector3 euler = relativeRotation.eulerAngles;
        euler.z = 0;
        _relativeRotation = Quaternion.Euler(euler);
    }
}
