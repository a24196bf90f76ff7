/*
 * Status-bar handle icon. Awake picks a sprite pair by device model. The component listens to
 * HandlerUtil for connection changes, and onStateChanged sets the icon and the bubble text,
 * including the controller's battery level. While the controller is Connecting, Update blinks the
 * icon by toggling Image.enabled each time the 0.5 counter fires. Instance holds the most recently
 * awoken component.
 */
using Client.SDK;
using Client.Util;
using UnityEngine;
using TalriRix.Util;
using UnityEngine.UI;

public class HandleStatus :MonoBehaviour, HandlerUtil.HandlerListener
{
    private Sprite handleOffline;
    private Sprite handleOnline;
    private Image imgHandle;
    private Text txtStatus;
    private Counter updateCounter;
    public static HandleStatus Instance;

    void Awake()
    {
        Instance = this;
        // The device model only chooses which pair of sprite resources is loaded.
        if (VrManager.Instance.Model == VrManager.DeviceModel.TALRIRIX)
        {
            handleOffline = Resources.Load<Sprite>("StatusBar/state_handle_off");
            handleOnline = Resources.Load<Sprite>("StatusBar/state_handle_on");
        }
        else
        {
            handleOffline = Resources.Load<Sprite>("StatusBar/state_handle_off_v1o");
            handleOnline = Resources.Load<Sprite>("StatusBar/state_handle_on_v1o");
        }
        imgHandle = GetComponent<Image>();
        txtStatus = transform.Find("HandleBubble/TxtStatus").GetComponent<Text>();
        updateCounter = new Counter(0.5f);
    }

    void OnEnable() {
        if (null != HandlerUtil.Instance)
        {
            HandlerUtil.Instance.addListener(this);
        }
    }

    void Start(){
        if (InputManager.ControllerState != null)
        {
            // The initial state is applied in Start, after Awake has loaded the sprites and found
            // the text.
            this.onStateChanged(InputManager.ControllerState.ConnectionState);
        }
    }

    void OnDisable() {
        if (null != HandlerUtil.Instance)
        {
            HandlerUtil.Instance.removeListener(this);
        }
    }

    void Update()
    {
        if (InputManager.ControllerState != null && InputManager.ControllerState.ConnectionState == ConnectionState.Connecting)
        {
            // With a 0.5 interval the icon alternates between shown and hidden for as long as the
            // controller stays Connecting.
            if (updateCounter.Increase(Time.deltaTime))
            {
                imgHandle.enabled = !imgHandle.enabled;
                updateCounter.Reset();
            }
        }
        else if(!imgHandle.enabled)
        {
            imgHandle.enabled = true;
        }
    }

    public void onStateChanged(ConnectionState status)
    {
        if (status == ConnectionState.Disconnected || status == ConnectionState.Error || status == ConnectionState.Scanning)
        {
            imgHandle.sprite = handleOffline;
            // The bubble text is activated in every branch.
            txtStatus.gameObject.SetActive(true);
            txtStatus.text = "手柄未连接";
        }
        else if (status == ConnectionState.Connecting)
        {
            imgHandle.sprite = handleOnline;
            txtStatus.gameObject.SetActive(true);
            txtStatus.text = "正在连接手柄";
        }
        else
        {
            imgHandle.sprite = handleOnline;
            txtStatus.gameObject.SetActive(true);
            int percent = InputManager.ControllerState.BatteryPercentRemaining;
            // A percentage of 0 or less shows a fetching message instead of "0%"; for example, 80
            // shows 80%.
            if (percent > 0)
            {
                txtStatus.text = "手柄电量:"+percent+"%";
            }
            else
            {
                txtStatus.text = "获取电量中";
            }
        }
    }
}
