/*
 * Places items on a cylinder around the world origin, pairing each bounds with a game object in
 * step; the loop stops when the shorter enumerator ends. The Desktop type uses a smaller radius
 * and arc than the default.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按归一化的Bounds把UI定位在以相机为中心的柱面上(与SurfaceLocater相同的布局，不依赖网格和射线)
/// x为弧上的比例(-0.5到0.5)，y为高度比例，物体朝向柱面外侧
/// </summary>
public class MathSurfaceLocater
{
    public enum LocaterUIType
    {
        Default,
        Desktop,
    }

    private static MathSurfaceLocater _instance;

    public static MathSurfaceLocater Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new MathSurfaceLocater();
            }
            return _instance;
        }
    }

    // 半径、横向弧度范围和纵向高度
    private const float RADIUS = 3f;
    private const float DESKTOP_RADIUS = 2.5f;
    private const float H_ANGLE = 120f * Mathf.Deg2Rad;
    private const float DESKTOP_H_ANGLE = 90f * Mathf.Deg2Rad;
    private const float HEIGHT = 2f;
    private const float PIXELS_PER_UNIT = 1000f;

    public void LocateItems(IEnumerator<Bounds> boundsEnumerator, IEnumerator<GameObject> gameObjectEnumerator, bool resize, LocaterUIType type)
    {
        float radius = type == LocaterUIType.Desktop ? DESKTOP_RADIUS : RADIUS;
        float hAngle = type == LocaterUIType.Desktop ? DESKTOP_H_ANGLE : H_ANGLE;
        while (boundsEnumerator.MoveNext() && gameObjectEnumerator.MoveNext())
        {
            Bounds bounds = boundsEnumerator.Current;
            Transform transform = gameObjectEnumerator.Current.transform;
            // x is scaled by the full arc. With the default 120°, x = 0.5 gives 60°, so the
            // position is (3·sin60°, y·2, 3·cos60°) ≈ (2.60, 2y, 1.50); x = 0 lies straight ahead
            // on +z.
            float angle = bounds.center.x * hAngle;
            Vector3 direction = new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle));
            transform.position = direction * radius + new Vector3(0f, bounds.center.y * HEIGHT, 0f);
            transform.rotation = Quaternion.LookRotation(direction);
            RectTransform rect = transform as RectTransform;
            if (resize && null != rect)
            {
                // Width is the arc length times 1000 pixels per unit: a default width of 0.1 gives
                // 0.1·2.094·3·1000 ≈ 628. This only happens when resize is set and the transform
                // is a RectTransform.
                rect.sizeDelta = new Vector2(bounds.size.x * hAngle * radius * PIXELS_PER_UNIT, bounds.size.y * HEIGHT * PIXELS_PER_UNIT);
            }
        }
    }
}
