/*
 * Moves the FatherChristmas child along keyframed positions in a loop, but only on days
 * _IsChristmas accepts; on other days Start deactivates the object. Awake caches the child's
 * transform, its frame animation and the maskSphere material. Start enables the right sphere's
 * renderer and keeps its material, disables the left sphere's renderer and starts the frame
 * animation. Update plays a five-second interpolated path, rests at the first keyframe for a
 * random 20 to 60 seconds, then repeats; each frame it also copies _AlphaMask from the right
 * sphere's material to the mask sphere's.
 */
using UnityEngine;
using System;

public class ChristmasTree : MonoBehaviour
{
    private class AnimationData
    {
        public Vector3 pos;
        public float zRotation;
        public float scale;

        public AnimationData(Vector3 pos, float zRotation, float scale)
        {
            this.pos = pos;
            this.zRotation = zRotation;
            this.scale = scale;
        }
    }

    private ThorFrameAnimation _animation;
    private RectTransform _fatherTransform;
    private Material _rightMaterial;
    private Material _maskSphereMaterial;

    private bool _start;
    private float _waitingTime;
    private float _currentTime;
    private float _totalAnimationTime = 5f;
    private float _minWaitingTime = 20f;
    private float _maxWaitingTime = 60f;
    /// <summary>
    /// Keyframes must have strictly decreasing pos.z, because _SetAnimationData maps progress onto
    /// z, searches by it and divides by the gap between neighbouring z values.
    /// </summary>
    private AnimationData[] _data = new AnimationData[]
    {
        new AnimationData(new Vector3(43.99f, -0.6f, 18.24f), 13.3f, 1.7f),
        new AnimationData(new Vector3(43.99f, 2.7f, -2.6f), 7.4f, 1.8f),
        new AnimationData(new Vector3(43.99f, 2.87f, -10.85f), 4.16f, 1.75f),
        new AnimationData(new Vector3(43.99f, 2.17f, -24.59f), 2.06f, 1.6f),
    };

    void Awake()
    {
        _fatherTransform = transform.Find("FatherChristmas").GetComponent<RectTransform>();
        _animation = transform.Find("FatherChristmas/Image").GetComponent<ThorFrameAnimation>();
        _maskSphereMaterial = transform.Find("maskSphere").GetComponent<MeshRenderer>().sharedMaterial;
    }

    // Use this for initialization
    void Start()
    {
        if (_IsChristmas())
        {
            GameObject rightSphere = GameObject.Find("rightSphere");
            if (null != rightSphere)
            {
                MeshRenderer render = rightSphere.GetComponent<MeshRenderer>();
                if (null != render)
                {
                    render.enabled = true;
                    _rightMaterial = render.sharedMaterial;
                }
            }

            GameObject leftSphere = GameObject.Find("leftSphere");
            if (null != leftSphere)
            {
                MeshRenderer render = leftSphere.GetComponent<MeshRenderer>();
                if (null != render)
                {
                    render.enabled = false;
                }
            }

            _animation.Show("Animation/Christmas/s00", 37, 25);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    { 
        _currentTime += Time.deltaTime;
        if (_currentTime < _totalAnimationTime)
        {
            _start = true;
            _SetAnimationData(_currentTime / _totalAnimationTime);
        }
        else
        {
            // _start marks that the path was playing, so this block runs once per cycle: on the
            // first frame past five seconds it picks one pause length and snaps back to the first
            // keyframe.
            if (_start)
            {
                _waitingTime = UnityEngine.Random.Range(_minWaitingTime, _maxWaitingTime);
                _SetAnimationData(0f);
                _start = false;
            }

            // Setting the time back to zero restarts the path; for example, a 30-second pause
            // makes the whole cycle last 35 seconds.
            if (_currentTime >= _totalAnimationTime + _waitingTime)
            {
                _currentTime = 0f;
            }
        }

        if (null != _rightMaterial)
        {
            float value = _rightMaterial.GetFloat("_AlphaMask");
            _maskSphereMaterial.SetFloat("_AlphaMask", value);
        }
    }

    private void _SetAnimationData(float progress)
    {
        progress = Mathf.Clamp01(progress);
        // Maps progress linearly from the first keyframe's z to the last's. With the shown data,
        // progress 0.5 gives 18.24 - 42.83 * 0.5 = -3.175.
        float value = _data[0].pos.z - (_data[0].pos.z - _data[_data.Length - 1].pos.z) * progress;
        for (int i=1; i<_data.Length; i++)
        {
            // The first keyframe at or below value closes the segment. For -3.175 that is keyframe
            // 2 (z -10.85), giving t = 0.575 / 8.25 ≈ 0.07 between keyframes 1 and 2.
            if (value >= _data[i].pos.z)
            {
                float t = (_data[i - 1].pos.z - value) / (_data[i - 1].pos.z - _data[i].pos.z);
                _LerpAnimationData(_data[i - 1], _data[i], t);
                return;
            }
        }
    }

    private void _LerpAnimationData(AnimationData a1, AnimationData a2, float t)
    {
        t = Mathf.Clamp01(t);
        Vector3 pos = Vector3.Lerp(a1.pos, a2.pos, t);
        float zRotation = Mathf.Lerp(a1.zRotation, a2.zRotation, t);
        float scale = Mathf.Lerp(a1.scale, a2.scale, t);
        // Scale applies to x and y only, and the rotation keeps the current x and y Euler angles,
        // replacing only z.
        _fatherTransform.localScale = new Vector3(scale, scale, 1f);
        Vector3 euler = _fatherTransform.localRotation.eulerAngles;
        euler.z = zRotation;
        _fatherTransform.localRotation = Quaternion.Euler(euler);
        _fatherTransform.localPosition = pos;

    }

    /// <summary>
    /// Returns true only for a fixed range of days in one year written into the condition.
    /// </summary>
    private bool _IsChristmas()
    {
        DateTime dt = System.DateTime.Today;
        if(dt.Year == 2016 && dt.Month == 12 && dt.Day >= 25 && dt.Day < 29)
        {
            return true;
        }
        return false;
    }
}
