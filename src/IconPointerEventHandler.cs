/*
 * Swaps two objects on pointer hover: entering shows ShowObj and hides HideObj, and leaving does
 * the reverse. On entry it first records a launcher count, chosen by whether ShowObj has a
 * battery, handle or wifi popup. Nothing happens while ShowObj is unset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Client.ByAndroid.Bridge;
using Client.Util;

public class IconPointerEventHandler : MonoBehaviour
{
    public GameObject ShowObj;
	public GameObject HideObj;

    public void OnPointerEnter()
	{
		if (null == ShowObj)
		{
			return;
		}

		if (ShowObj.GetComponent<BatteryPopup>() != null)
		{
			UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_CHECK_BATTERY);
		}
		else if (ShowObj.GetComponent<HandlePopup>() != null)
		{
			UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_CHECK_HANDLE_BATTERY);
		}
		else if (ShowObj.GetComponent<WifiPopup>() != null)
		{
			UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_CHECK_WIFI);
		}

		ShowObj.SetActive(true);
		HideObj.SetActive(false);
	}
	
	public void OnPointerExit()
	{
		if (null == ShowObj)
		{
			return;
		}
		ShowObj.SetActive(false);
		HideObj.SetActive(true);
	}
}
