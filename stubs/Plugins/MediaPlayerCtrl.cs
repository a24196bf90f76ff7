// Stand-in for the video player plug-in (not the plug-in itself). It loads ApplicationModel.videoPath
// when its scene starts and plays it: the position advances with time on each CustomUpdate, a seek
// moves it, and the duration comes from the device data for that path or url (a stream's 2K/4K url
// or one of its sources). Like the player's Java side it answers through ShortMessageQueue: a stream
// buffers for its bufferingSeconds with rising percents, then is prepared; a stream without a
// duration (live) is not seekable, which it reports when prepared and on each seek; other seeks
// complete. The stereo mode is the renderer's, which is not rebuilt: SetStereoMode does nothing.
using System.Linq;
using Client.ByAndroid.Message;
using Headset;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
    public enum STEREO_MODE { STEREO_MODE_NON, STEREO_MODE_LEFT_RIGHT, STEREO_MODE_TOP_BOTTOM }

    public static MediaPlayerCtrl Instance { get; private set; }

    public bool IsBuffering;
    public bool DefinitionHasShow;
    public bool manualSeek;

    private MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
    private string _path;
    private float _position;
    private int _duration;
    private bool _preparing;
    private float _buffered;
    private float _bufferSeconds;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    private void Start()
    {
        Load(ApplicationModel.videoPath);
    }

    private void Load(string path)
    {
        _path = path;
        _position = 0;
        JToken stream = _StreamOf(path);
        JToken info = Device.Data["localVideos"].FirstOrDefault(v => (string)v["localPath"] == path) ?? stream;
        _duration = info != null ? (int)info["durationInMillisecond"] : 0;
        _bufferSeconds = stream != null ? (float?)stream["bufferingSeconds"] ?? 0 : 0;
        _buffered = 0;
        _preparing = true;
        _state = string.IsNullOrEmpty(path) ? MEDIAPLAYER_STATE.ERROR : MEDIAPLAYER_STATE.PLAYING;
    }

    private static JToken _StreamOf(string path)
    {
        return Device.Data["streams"].Children<JProperty>().Select(p => p.Value).FirstOrDefault(s => (string)s["2KUrl"] == path || (string)s["4KUrl"] == path || s["sources"].Any(source => (string)source["url"] == path));
    }

    public void CustomUpdate()
    {
        if (_preparing)
        {
            _buffered += Time.deltaTime;
            if (_buffered < _bufferSeconds)
            {
                ShortMessageQueue.Enqueue(new MediaBufferingShortMessage("onBufferingUpdate", (int)(_buffered * 100 / _bufferSeconds)));
            }
            else
            {
                _preparing = false;
                ShortMessageQueue.Enqueue(new MediaPlayShortMessage("onPrepared"));
                if (_duration <= 0) ShortMessageQueue.Enqueue(new MediaNotSeekableMessage("onNotSeekable"));
            }
        }
        if (_state != MEDIAPLAYER_STATE.PLAYING || IsBuffering || _preparing) return;
        _position += Time.deltaTime * 1000f;
        if (_duration > 0 && _position >= _duration)
        {
            _position = _duration;
            _state = MEDIAPLAYER_STATE.END;
        }
    }

    public void Play() { if (_state == MEDIAPLAYER_STATE.PAUSED || _state == MEDIAPLAYER_STATE.READY || _state == MEDIAPLAYER_STATE.END) _state = MEDIAPLAYER_STATE.PLAYING; }
    public void Pause() { if (_state == MEDIAPLAYER_STATE.PLAYING) _state = MEDIAPLAYER_STATE.PAUSED; }
    public void Stop() { _state = MEDIAPLAYER_STATE.STOPPED; _position = 0; }
    public void UnLoad() { _state = MEDIAPLAYER_STATE.NOT_READY; _path = null; }
    public void Reload() { Load(_path); }

    public void SeekTo(int positionMs, bool manual = false)
    {
        manualSeek = manual;
        if (_duration <= 0)
        {
            ShortMessageQueue.Enqueue(new MediaNotSeekableMessage("onNotSeekable"));
            return;
        }
        _position = Mathf.Clamp(positionMs, 0, _duration);
        ShortMessageQueue.Enqueue(new MediaSeekCompleteMessage("onSeekComplete"));
    }

    public int GetSeekPosition() { return (int)_position; }
    public int GetDuration() { return _duration; }
    public MEDIAPLAYER_STATE GetCurrentState() { return _state; }
    public void SetStereoMode(STEREO_MODE mode) { }

    // Buffering percent from the player; playback waits until the buffer is full.
    public void SetPercent(int percent) { IsBuffering = percent < 100; }
}
