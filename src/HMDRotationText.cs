/*
 * Each frame, turns this object to the MiCamera center eye's orientation without roll and shows
 * the eye's pitch, roll and yaw in a yellow child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HMDRotationText : MonoBehaviour {

	MiCamera camera;
	Text text;

	// Use this for initialization
	void Start () {
		camera     				  = GameObject.Find("/MiCamera").GetComponent<MiCamera>();
		text                      = GetComponentInChildren<Text> ();
		text.color                = Color.yellow;
	}
	
	// Update is called once per frame
	void Update () {

		transform.rotation        = camera.CenterEyeTransform.rotation;
		Quaternion quat           = new Quaternion ();
		// Rebuilding from the x and y angles with z forced to 0 drops head roll from this object's
		// orientation.
		quat.eulerAngles          = new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 0f);
		transform.rotation        = quat;
		// Euler angles lie from 0 to 360, so 000.0 keeps a fixed width; for example, 5.3 prints as
		// 005.3.
		string xAngle             = camera.CenterEyeTransform.eulerAngles.x.ToString("000.0");
		string yAngle             = camera.CenterEyeTransform.eulerAngles.y.ToString("000.0");
		string zAngle             = camera.CenterEyeTransform.eulerAngles.z.ToString("000.0");
		string angles             = "P " + xAngle + " R " + zAngle + " Y " + yAngle;
		text.text                 = angles;

	}

}
