/*
 * Tilts the object toward a hovered world point and passes the same normalized offset to a
 * ThorHighLightEffect, if one is present.
 */
using UnityEngine;

/// <summary>
/// 注视点在物体上移动时，物体朝注视点倾斜，并移动高光
/// </summary>
public class TiltHoverEffect : MonoBehaviour
{
    public float MaxTiltAngle = 10f;

    public void OnHoverMove(Vector3 worldPos)
    {
        RectTransform rect = transform as RectTransform;
        Vector3 local = transform.InverseTransformPoint(worldPos);
        // Scaled by half the size and clamped to -1..1, so on a rect 200 wide a point 50 right of
        // the pivot gives 0.5 and a −5° turn. The transform must be a RectTransform.
        float x = rect.sizeDelta.x > 0 ? Mathf.Clamp(local.x / (rect.sizeDelta.x / 2f), -1f, 1f) : 0f;
        float y = rect.sizeDelta.y > 0 ? Mathf.Clamp(local.y / (rect.sizeDelta.y / 2f), -1f, 1f) : 0f;
        transform.localRotation = Quaternion.Euler(y * MaxTiltAngle, -x * MaxTiltAngle, 0f);

        ThorHighLightEffect highLight = GetComponent<ThorHighLightEffect>();
        if (null != highLight)
        {
            highLight.UpdateHighLight(x, y);
        }
    }
}
