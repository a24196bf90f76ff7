/*
 * Plays the hover and click interface sounds through one AudioSource on a persistent object. Other
 * code reaches it through the static Instance. Because the source is shared, a new sound replaces
 * the clip that is playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
    public enum SceneAndioType
    {
        Hover = 0,
        Click = 1,
    }

    private AudioSource _audioSource;

    public static AudioManager Instance { get; private set; }

    public AudioClip HoverAudio;
    public AudioClip ClickAudio;

    private Dictionary<int, string> _audioPaths = new Dictionary<int, string>();
    private Dictionary<string, AudioClip> _audios = new Dictionary<string, AudioClip>();

    // Use this for initialization
    void Awake ()
    {
        // DontDestroyOnLoad keeps this object alive across scene loads. A later instance
        // overwrites Instance, and destroying any instance clears it.
        _Init();
        Instance = this;
	}

    void OnDestroy()
    {
        Instance = null;
    }
	
    private void _Init()
    {
        _audioSource = GetComponent<AudioSource>();
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 背景音乐音效音频播放
    /// </summary>
    public void PlayAudio(SceneAndioType audioType, Vector3 pos)
    {
        if (audioType == SceneAndioType.Click)
        {
            _audioSource.clip = ClickAudio;
            _audioSource.Play();
        }
        else if (audioType == SceneAndioType.Hover)
        {
            _audioSource.clip = HoverAudio;
            _audioSource.Play();
        }
    }
}
