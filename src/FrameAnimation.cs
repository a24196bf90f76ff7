/*
 * A singleton sprite flipbook. It loops through 57 frames loaded from Resources, stepping at 12
 * frames per second. Awake deactivates the object through Stop and still assigns Instance, so
 * callers can call Play later. Every frame it is active, it also calls VideoController's
 * ResetHiddenCounter.
 */
using UnityEngine;
using Client.Util;


public class FrameAnimation : MonoBehaviour
{
    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _gameObject = gameObject;
        Stop();

        Instance = this;
    }

    public static FrameAnimation Instance
    {
        get;
        private set;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {
        if (_timeCounter.Increase(Time.deltaTime))
        {
            _timeCounter.Reset();

			// Wraps around, so after frame 56 the index returns to 0.
			_frameIndex = (_frameIndex + 1) % FRAME_TOTAL_COUNT;

			_LoadSprite();
		}

        if (VideoController.Instance != null)
        {
            VideoController.Instance.ResetHiddenCounter();
        }
    }

    public bool IsPlaying
    {
        get { return this._gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// Restarts from frame 0 with a fresh timer and shows that frame at once, without waiting for
    /// the first tick.
    /// </summary>
    public void Play() 
    {
        this.gameObject.SetActive(true);
        _timeCounter.Reset();
        _frameIndex = 0;
        _LoadSprite();
    }

    public void Stop()
    {
        this.gameObject.SetActive(false);
    }

    private void _LoadSprite()
    {
        string path = _spritePathPrefix + Formatter.TwoDigit(_frameIndex);
        // The sprite is loaded from Resources on each frame change; this class keeps no cache.
        _spriteRenderer.sprite = Resources.Load<Sprite>(path);
    }

    SpriteRenderer _spriteRenderer;
    GameObject _gameObject;
    int _frameIndex = 0;
    const float _durationPerFrame = 1f / 12;    
    Counter _timeCounter = new Counter(_durationPerFrame);

    private string _spritePathPrefix = "Textures/FrameAnimation/HeadMoving/fastforward_";

    private readonly int FRAME_TOTAL_COUNT = 57;
}
