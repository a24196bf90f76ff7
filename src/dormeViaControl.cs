/*
 * Every second it reads the head yaw and, when the view has turned away from forward, shows an
 * arrow notification placed in front of the head. Turning more than 30 degrees from the last
 * placement moves the arrow again. Crossing between the left and right ranges flips the arrow
 * texture and starts a looping iTween rotation the other way. It also registers with OTAUpdateUtil
 * while enabled.
 */
using UnityEngine;
using Client.Util;
using Client.SDK;
using Client.UI;

public class dormeViaControl : MonoBehaviour, OTAUpdateUtil.OTAUpdateListener
{
    public static dormeViaControl Instance { get; private set; }
    public GameObject ArrowNotification;
    /// <summary>
    /// Degrees of yaw change needed before the arrow is moved again.
    /// </summary>
    private static float THRESHOLD = 30;
    private Quaternion headQuaternion;
    private Counter checkHeadQuat;
    private Vector3 headAngles;
    private Material arrowMat;
    private bool isArrowLeft;
    private bool isArrowRight;
    private Vector3 prevHeadAngles = Vector3.zero;

    // Distance from camera
    public float Distance = 1.5f;

    private void Awake()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        OTAUpdateUtil.Instance.addListener(this);
    }
    private void OnDisable()
    {
        if (OTAUpdateUtil.Instance != null)
        {            
            OTAUpdateUtil.Instance.removeListener(this);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        checkHeadQuat = new Counter(1f);

        if (ArrowNotification != null && ArrowNotification.GetComponent<MeshRenderer>() != null)
        { 
            arrowMat = ArrowNotification.GetComponent<MeshRenderer>().material;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (checkHeadQuat!=null && checkHeadQuat.Increase(Time.deltaTime))
        {
            if (!CanSeePuppy(out headAngles))
            {                
                ArrowNotification.SetActive(true);
                UpdateArrowPose(headAngles);
            }
            else
            {
                ArrowNotification.SetActive(false);
            }
            checkHeadQuat.Reset();
        }
    }

    public void onBegin(bool updateBegins) { }
    public void onCompleted(bool updateCompleted) { }

    /// <summary>
    /// judge whether can see puppy
    /// </summary>
    /// <returns></returns>
    private bool CanSeePuppy(out Vector3 angles)
    {
        headQuaternion = SDKAdapter.Instance.GetHeadQuaternion();
        angles = headQuaternion.eulerAngles;
        // Yaw from 60 to 300 degrees inclusive counts as turned away: 45 or 330 is in view, while
        // 90 is not.
        if(angles.y >=60 && angles.y <=300)
        {            
            return false;
        }

        return true;
    }

    /// <summary>
    /// update arrow position
    /// </summary>
    /// <param name="angles"></param>
    void UpdateArrowPose(Vector3 angles)
    {
        if (!ArrowNotification.activeInHierarchy || arrowMat == null) return;

        // Calculate and update position if the angle is outside of the threshold
        if (Mathf.Abs(angles.y - prevHeadAngles.y) > THRESHOLD)
        {
            // Placed Distance metres along the head's forward direction, facing the head's pitch
            // and yaw with no roll.
            var pos = SDKAdapter.Instance.GetHeadPosition() + headQuaternion * (Vector3.forward * Distance);                  
            var rot = Quaternion.Euler(new Vector3(headAngles.x, headAngles.y, 0));
            ArrowNotification.transform.SetPositionAndRotation(pos, rot);

            prevHeadAngles = angles; // update the snapshot
        }

        // The side flags make each branch run once per switch, so texture and tween are reset only
        // when the side changes; a yaw of exactly 60 matches neither branch.
        if (angles.y > 60 && angles.y < 180 && !isArrowLeft)
        {
            arrowMat.mainTextureScale = new Vector2(1, 1);
            arrowMat.mainTextureOffset = Vector2.zero;
            isArrowLeft = true;
            isArrowRight = false;

            oniTweenBegin(-0.01f);
        }
        else if (angles.y >= 180 && angles.y < 300 && !isArrowRight)
        {
            // A scale of -1 with an offset of 1 mirrors the texture horizontally, so the same
            // image points the other way.
            arrowMat.mainTextureScale = new Vector2(-1, 1);
            arrowMat.mainTextureOffset = new Vector2(1, 0);
            isArrowRight = true;
            isArrowLeft=false;

            oniTweenBegin(0.01f);
        }
    }

    public void oniTweenBegin(float rotY)
    {
        GameObject arrowTip = ArrowNotification.transform.parent.gameObject;
        iTween.RotateBy(arrowTip, iTween.Hash("y", rotY, "easeType", "easeInOutBack", "loopType", "loop", "space", "Space.World"));
    }
}
