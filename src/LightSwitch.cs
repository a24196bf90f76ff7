/*
 * On click, hides the parent panel and shows the assigned light switch object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LightSwitch : MonoBehaviour {
	public GameObject LightSwitchObj;
	public GameObject ParentObj;

	public void OnClickLightSwitch () {
		ParentObj.SetActive (false);
		LightSwitchObj.SetActive (true);
	}
}
