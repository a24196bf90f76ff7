/*
 * At load, subscribes to GazeReticle's gaze-stay event. Each gaze hit goes to the nearest
 * TiltHoverEffect on the hit object or its ancestors, and the climb stops with nothing at the
 * root. The hit's screen position and ray distance become a world point through the gazing camera.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InitStatic
{
	[RuntimeInitializeOnLoadMethod]
	static void InitializeOnLoad()
	{
		GazeReticle.OnGazeStayEvent += _OnGazeStay;
	}

    static void _OnGazeStay(Camera camera, GameObject targetObject, RaycastResult result)
    {
        GameObject tiltHoverObj = _FindTiltHoverObj(targetObject);
        if (null == tiltHoverObj)
            return;

        TiltHoverEffect hoverEffect = tiltHoverObj.GetComponent<TiltHoverEffect>();
        // Using the ray distance as the screen z puts the world point at the hit's depth from the
        // camera.
        Vector3 targetPos = new Vector3(result.screenPosition.x, result.screenPosition.y, result.distance);
        Vector3 worldPos = camera.ScreenToWorldPoint(targetPos);
        hoverEffect.OnHoverMove(worldPos);
    }

    static GameObject _FindTiltHoverObj(GameObject targetObj)
    {
        if (null == targetObj)
            return null;
        GameObject obj = targetObj;
        while (true)
        {
            TiltHoverEffect hoverEffect = obj.GetComponent<TiltHoverEffect>();
            if (null != hoverEffect)
                return obj;
            else if(null != obj.transform.parent)
                obj = obj.transform.parent.gameObject;
            else
                return null;
        }
    }

}
