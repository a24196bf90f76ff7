/*
 * Shows a setting item's on/off state in a child Text named "Status" and can pass the item's
 * SettingType to a subscribed delegate. Init looks up that label and runs in Awake, Start and
 * every Update until it is found. Update then rewrites the label from Opened, but only for the
 * MessagePush setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingItemUI : MonoBehaviour
{
    public delegate void SettingDelegate(SettingType type);
    public SettingDelegate OnSettingInvoke { get; set; }
    public SettingType SettingType { get; set; }
    public bool Opened { get; set; }
    public Text Status { get; set; }
    // Use this for initialization
    void Awake()
    {
        Init();
    }
    void Start()
    {
        Init();
    }
    void Update()
    {
        Init();
        UpdateUI();
    }
    /// <summary>
    /// 触发设置事件
    /// </summary>
    private void InvokeSetting()
    {
        Debug.Log("InvokeSetting");
        if (OnSettingInvoke != null)
        {
            OnSettingInvoke(SettingType);
        }
        // Opened flips after the delegate runs, so a handler that reads Opened still sees the
        // state from before the toggle.
        Opened = !Opened;
    }
    private void Init()
    {
        if (Status == null)
        {
            Transform status = transform.Find("Status");
            if (status)
            {
                Status = status.gameObject.GetComponent<Text>();
            }
            Opened = false;
        }
    }
    void UpdateUI()
    {
        if (SettingType == SettingType.MessagePush && Status != null)//信息通知
        {
            Status.text = Opened ? "已开启" : "已关闭";
        }
    }
}
