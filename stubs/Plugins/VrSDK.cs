// Stand-in for the headset's VR SDK (not the SDK itself): the camera rig with its eye cameras,
// the head pose the host sets, gaze and laser pointers, and the controller's input state.
using Headset;
using UnityEngine;
using UnityEngine.EventSystems;

public enum Eyes { Left, Right, Center }

public struct MiTransform
{
    public Quaternion Rotation;
}

public class VrManager
{
    public enum DeviceModel { TALRIRIX, V1O }
    public class HmdDevice
    {
        // The head pose of the headset, as the host moves it.
        public Quaternion HeadRotation = Quaternion.identity;
        public MiTransform GetEyeTransform(Eyes eye) { return new MiTransform { Rotation = HeadRotation }; }
    }

    private static VrManager _instance;
    public static VrManager Instance { get { return _instance ?? (_instance = new VrManager()); } }
    public readonly HmdDevice Hmd = new HmdDevice();
    public DeviceModel Model { get { return (string)Device.System("deviceModel") == "V1O" ? DeviceModel.V1O : DeviceModel.TALRIRIX; } }
}

// The camera rig: the left, right and center eye cameras are made as its children; the center
// eye is the main camera.
public class MiCamera : MonoBehaviour
{
    public bool LockRotation;
    public Camera LeftEyeCamera { get; private set; }
    public Camera RightEyeCamera { get; private set; }
    public Transform CenterEyeTransform { get; private set; }

    private void Awake()
    {
        LeftEyeCamera = Eye("LeftEyeAnchor").AddComponent<Camera>();
        RightEyeCamera = Eye("RightEyeAnchor").AddComponent<Camera>();
        GameObject center = Eye("CenterEyeAnchor");
        center.tag = "MainCamera";
        center.AddComponent<Camera>();
        CenterEyeTransform = center.transform;
    }

    private GameObject Eye(string name)
    {
        var eye = new GameObject(name);
        eye.transform.SetParent(transform);
        return eye;
    }

    // The rig follows the head unless its rotation is locked.
    private void Update()
    {
        if (!LockRotation) transform.localRotation = VrManager.Instance.Hmd.HeadRotation;
    }
}

public static class NativePluginEvents
{
    public static void EnableSplitLine(int enable) { }
}

public class GazeReticle : MonoBehaviour
{
    public delegate void GazeStayHandler(Camera camera, GameObject targetObject, RaycastResult result);
    public static event GazeStayHandler OnGazeStayEvent;

    // The gaze rested on a target this frame.
    public static void GazeStay(Camera camera, GameObject targetObject, RaycastResult result)
    {
        if (OnGazeStayEvent != null) OnGazeStayEvent(camera, targetObject, result);
    }
}

public class GazeInputModule : MonoBehaviour
{
    // What the gaze is on now, as the host points it.
    public GameObject GazeTarget;
    public bool IsPointerOverGameObject(int pointerId) { return GazeTarget != null; }
}

public class LaserPointer : MonoBehaviour
{
    public static LaserPointer Instance { get; private set; }
    public GameObject Reticle;

    private void Awake()
    {
        Instance = this;
        if (Reticle == null)
        {
            Reticle = new GameObject("Reticle");
            Reticle.transform.SetParent(transform);
        }
    }
}

public static class TalriRixUtil
{
    // The render layer matters to the headset's renderer only, which is not rebuilt here.
    public static void SetIntoNoTimeWarpLayerRecursively(GameObject go) { }
}

namespace TalriRix.Util
{
    public enum ConnectionState { Scanning, Connecting, Connected, Disconnected, Error }

    // The controller as the host sets it: connection, battery, buttons released this frame and
    // the touchpad swipe.
    public class ControllerState
    {
        public ConnectionState ConnectionState = ConnectionState.Scanning;
        public int BatteryPercentRemaining;
        public bool ClickButtonUp;
        public bool BackButtonUp;
        public Vector2 TouchPadDelta;
    }

    public static class InputManager
    {
        public static bool HmdButtonUp;
        public static ControllerState ControllerState;
    }
}
