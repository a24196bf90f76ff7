/*
 * Implements SDKAdapterInterface by looking up the MiCamera object by name on every call, then
 * reading or writing its transform or its MiCamera component. When the object or component is
 * missing, each method falls back quietly: identity rotation, zero position, field of view 0,
 * unlocked, or a null camera. Lookups with a leading slash match only a root-level object, and
 * those without match any active object of that name. Recenter instead calls the native VRPlugin
 * library.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace Client.SDK
{
	//XiaoMi VR Adapter, support for MiCamera sdk.
	public class MiVRSDKAdapter : SDKAdapterInterface {
        /// <summary>
        /// Toggles the Canvas on the VRCameraUI child rather than deactivating the object, so
        /// GameObject.Find can still locate it to show the reticle again.
        /// </summary>
        public virtual void ShowReticle(bool isShow) {
		    GameObject miCamera = GameObject.Find("MiCamera/VRCameraUI");
		    if (null != miCamera) {
                Canvas reticle = miCamera.GetComponent<Canvas>();
			    if (null != reticle) {
                reticle.enabled = isShow;
			    }
		    }
	    }

	    public virtual void ResetCameraRotaion() {
		    GameObject miCamera = GameObject.Find("MiCamera");
		    if (null != miCamera) {
			    miCamera.transform.rotation = Quaternion.identity;
		    }
	    }

	    public virtual Quaternion GetHeadQuaternion() {
		    GameObject miCamera = GameObject.Find("MiCamera");
		    if (null != miCamera) {
			    return miCamera.transform.rotation;
		    }
		    return Quaternion.identity;
	    }

	    public virtual Vector3 GetHeadPosition() {
		    GameObject miCamera = GameObject.Find("MiCamera");
		    if (null != miCamera) {
			    return miCamera.transform.position;
		    }
		    return Vector3.zero;
	    }

	    /// <summary>
	    /// Reports the left eye camera's value only; 0 means the camera or its component was not
	    /// found.
	    /// </summary>
	    public virtual float GetFieldOfView() {
		    GameObject miCamera = GameObject.Find("MiCamera");
		    if (null != miCamera) {
				MiCamera mcamera = miCamera.GetComponent<MiCamera>();
			    if (null != mcamera) {
				    return mcamera.LeftEyeCamera.fieldOfView;
			    }
		    }
		    return 0;
	    }

        /// <summary>
        /// Native entry point; Recenter passes a heading of 0 degrees.
        /// </summary>
        [DllImport("VRPlugin", EntryPoint = "setHeadingdegree")]
        static extern void setHeadingdegree(double degree);
        public virtual void Recenter() {
            setHeadingdegree(0);
        }

	    /// <summary>
	    /// LockCamera and UnLockCamera only set MiCamera.LockRotation; IsCameraLocked reads the
	    /// same flag back.
	    /// </summary>
	    public virtual void LockCamera() {		    	
	        GameObject miCamera = GameObject.Find("MiCamera");
		    if (null != miCamera) {
			    MiCamera mcamera = miCamera.GetComponent<MiCamera>();
                if (null != mcamera) {
				    mcamera.LockRotation = true;
			    }
		    }
	    }

	    public virtual void UnLockCamera() {		   
	        GameObject miCamera = GameObject.Find("MiCamera");
		    if (null != miCamera) {
			    MiCamera mcamera = miCamera.GetComponent<MiCamera>();
                if (null != mcamera) {
				    mcamera.LockRotation = false;
			    }
		    }
	    }

	    public virtual bool IsCameraLocked() {
		    GameObject miCamera = GameObject.Find("MiCamera");
		    if (null != miCamera) {
			    MiCamera mcamera = miCamera.GetComponent<MiCamera>();
			    if (null != mcamera) {
				    return mcamera.LockRotation;
			    }
		    }
		    return false;
	    }

	    /// <summary>
	    /// Has the same effect as ResetCameraRotaion, except that the lookup accepts only a
	    /// root-level MiCamera.
	    /// </summary>
	    public virtual void ResetCameraRotation() {
		    GameObject miCamera = GameObject.Find("/MiCamera");
		    if (null != miCamera) {
			    miCamera.transform.rotation = Quaternion.identity;
		    }
	    }

	    public virtual Camera GetLeftCamera() {
		    GameObject miCamera = GameObject.Find("/MiCamera");
		    if (null != miCamera) {
			    MiCamera mcamera = miCamera.GetComponent<MiCamera>();
			    if (null != mcamera) {
				    return mcamera.LeftEyeCamera;
			    }
		    }
		    return null;
	    }

	    public virtual Camera GetRightCamera() {
		    GameObject miCamera = GameObject.Find("/MiCamera");
		    if (null != miCamera) {
			    MiCamera mcamera = miCamera.GetComponent<MiCamera>();
			    if (null != mcamera) {
				    return mcamera.RightEyeCamera;
			    }
		    }
		    return null;
	    }

    }
}
