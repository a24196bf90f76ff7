/*
 * Writes the battery percentage into this Text each time the object becomes active. The value is
 * read once per enable, not every frame.
 */
using Client.ByAndroid.Bridge;
using UnityEngine;
using UnityEngine.UI;

public class BatteryPopup : MonoBehaviour {
    private Text _PopupText;
    // Use this for initialization
    void Awake () {
        _PopupText = GetComponent<Text>();
	}

    void OnEnable()
    {
        int percent = UnityAndroidBridge.getCurrentAvaliableBattery();
        _PopupText.text = "一体机电量\n" + percent + "%";
    }
	
}
