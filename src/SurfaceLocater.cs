/*
 * Places UI items on the curved surface this object's mesh forms around the main camera. Awake
 * measures the mesh's world bounds once and derives a radius and half-angles from them.
 * LocateItems then pairs each normalized bounds with a game object, casts a ray from the camera
 * toward the matching angle on the "Surface" layer, and moves the object to the hit point, turned
 * to face along the surface.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 管理根据UI球面UI布局，对UI视频控制面板和搜索面板的定位
/// </summary>
public class SurfaceLocater : MonoBehaviour
{
    public static SurfaceLocater Instance
    {
        get;
        private set;
    }

    private Bounds _uiWorldBounds;                  // UI面板世界坐标下的包围盒
    private float _hAngle;                          // 子UI面板中心点相对球面体的夹角（如果横屏UI应该是Y的夹角）
    private float _vAngle;                          // 子UI面板中心点相对球面体的夹角（如果横屏UI应该是X的夹角）
    private float _r;                               // UI半径
    private float _halfWidth;                       // U半宽
    private float _halfHeight;                      // U半高
    private float _arcLength;                       // UI面板的横剖面的横向弧线长度
    private int heightPixel = 1920;                 // 虚拟像素高度
    public int widthPixel = 1080;                  // 虚拟像素宽度

    private MeshFilter _meshFilter;
    private Transform _mainCameraTransform;
    private int _layerMask;
    private float _hOffset;

    /// <summary>
    /// The mesh filter and camera transform must be cached before _Init, which reads both; Instance
    /// is published only after the measurements exist.
    /// </summary>
    private void Awake()
    {
        _meshFilter = GetComponent<MeshFilter>();
        _mainCameraTransform = Camera.main.transform;
        _layerMask = 1 << LayerMask.NameToLayer("Surface");
        _Init();

        Instance = this;
    }

    /// <summary>
    /// Walks both sequences in step and stops when either runs out; an item whose ray misses the
    /// surface keeps its current position and rotation.
    /// </summary>
    public void LocateItems(IEnumerator<Bounds> boundsEnumerator, IEnumerator<GameObject> gameObjectEnumerator)
    {
        while (boundsEnumerator.MoveNext() && gameObjectEnumerator.MoveNext())
        {
            Bounds pointCoordBounds;
            Quaternion rotation;
            if (_CalculateUILocater(boundsEnumerator.Current, out pointCoordBounds, out rotation))
            {
                Transform itemTransform = gameObjectEnumerator.Current.transform;
                itemTransform.position = pointCoordBounds.center;
                itemTransform.rotation = rotation;
            }
        }
    }

    /// <summary>
    /// 基于UI半球Mesh创建定位器，该定位器用于对应Bounds数据定位在这个半球Mesh上
    /// </summary>
    private void _Init()
    {
        // Mesh bounds are local, so their two corners are moved to world space before the world
        // bounding box is built.
        Bounds uiAngleCoordBounds = _meshFilter.mesh.bounds;
        Vector3 leftTop = gameObject.transform.TransformPoint(uiAngleCoordBounds.center - uiAngleCoordBounds.extents);
        Vector3 rightBottom = gameObject.transform.TransformPoint(uiAngleCoordBounds.center + uiAngleCoordBounds.extents);
        _uiWorldBounds.SetMinMax(leftTop, rightBottom);

        _halfWidth = Mathf.Abs(_uiWorldBounds.extents.x);
        _halfHeight = Mathf.Abs(_uiWorldBounds.extents.y);
        // The radius is the distance from the camera to the box's max corner.
        _r = Vector3.Distance(_uiWorldBounds.max, _mainCameraTransform.position);
        // Worked example: half width 5 and radius 10 give asin(0.5) ≈ 0.524 rad, halved to _hAngle
        // ≈ 0.262 rad.
        _hAngle = Mathf.Asin(_halfWidth / _r) / 2f;
        _vAngle = Mathf.Asin(_halfHeight / _r);
        _arcLength = 2f * _r * _hAngle;
    }

    /// <summary>
    /// Returns false, leaving a default Bounds and identity rotation, when the ray misses every
    /// collider on the "Surface" layer.
    /// </summary>
    private bool _CalculateUILocater(Bounds angleCoordBounds, out Bounds pointCoordBounds, out Quaternion orientation)
    {
        pointCoordBounds = new Bounds();
        orientation = Quaternion.identity;

        // 按照弧线上的百分比重新得到一个角度坐标
        float xPercent = angleCoordBounds.center.x;
        float yPercent = angleCoordBounds.center.y;

        // The center x is scaled by twice _hAngle; with _hAngle ≈ 0.262 and x = 0.5 this gives
        // 0.262 rad, so the ray direction is about (0.268, 0, 1).
        var xAngle = _hAngle * xPercent * 2;
        var yAngle = _vAngle * yPercent * 2;
        // The direction is built in world axes, not the camera's, with y held at 0 so the ray
        // sweeps only horizontally.
        Vector3 pointDir = new Vector3(Mathf.Tan(xAngle), 0f, 1f);

        RaycastHit hit;
        if (Physics.Raycast(_mainCameraTransform.position, pointDir, out hit, float.PositiveInfinity, _layerMask))
        {
            // Height is not taken from the hit: it is the center y times twice _halfHeight, so y =
            // 0.25 with half height 2 gives 1.
            pointCoordBounds.center = new Vector3(hit.point.x, yPercent * 2 * _halfHeight, hit.point.z);
            Vector3 surfaceNormal = -hit.normal; // normal is the same as target position when rendering in inner surface
            orientation = Quaternion.LookRotation(surfaceNormal);
            return true;
        }

        return false;
    }
}
