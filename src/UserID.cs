/*
 * Reads the user id from the Android bridge once at start, stores it in ApplicationModel.UserID
 * and shows it in UserIdText.
 */
using Client.ByAndroid.Bridge;
using UnityEngine;
using UnityEngine.UI;
public class UserID : MonoBehaviour {
    public Text UserIdText;
    // Use this for initialization

    void Start () {
        ApplicationModel.UserID = UnityAndroidBridge.getUserId();
        UserIdText.text = ApplicationModel.UserID;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
