/*
 * Writes the controller battery percentage from the Android bridge into this object's Text when
 * enabled. It writes it again each time the Counter of 5 reports true after adding the frame time,
 * and then resets that Counter.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Util;
using Client.ByAndroid.Bridge;

public class HandleLowBattery: MonoBehaviour
{
	private Text _PopupText    = null;
	private Counter _CheckBatteryCounter = new Counter(5);

	void Awake()
	{
		_PopupText              = GetComponent<Text>();
	}

	void OnEnable()
	{
		int batteryLevel        = UnityAndroidBridge.getControllerBatteryLevel();

		// A negative reading is shown as 0.
		if(batteryLevel < 0)
			batteryLevel        = 0;
		_PopupText.text         = "手柄电量低:" + batteryLevel + "%";
	}

	void Update()
	{
		if(_CheckBatteryCounter.Increase(Time.deltaTime))
		{
			int batteryLevel    = UnityAndroidBridge.getControllerBatteryLevel();

			if(batteryLevel < 0)
				batteryLevel    = 0;
			_PopupText.text     = "手柄电量低:" + batteryLevel + "%";

			_CheckBatteryCounter.Reset();
		}
	}
}
