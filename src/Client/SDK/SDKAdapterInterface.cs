/*
 * Abstracts the VR SDK: head pose, recentering, camera lock state, rotation reset and the left and
 * right eye cameras.
 */
using UnityEngine;

namespace Client.SDK
{
    /// <summary>
    /// VR SDK适配接口
    /// </summary>
    public interface SDKAdapterInterface
    {
        Quaternion GetHeadQuaternion();
        Vector3 GetHeadPosition();
        void Recenter();
        void LockCamera();
        void UnLockCamera();
        bool IsCameraLocked();
        void ResetCameraRotation();
        Camera GetLeftCamera();
        Camera GetRightCamera();
    }
}
