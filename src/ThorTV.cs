using System.Collections.Generic;
using UnityEngine;
using Client.UI.Model;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.UI;
using Client.Controller;
using Client.Util;

/// <summary>
/// This class is the controller of TV.
/// </summary>
public class ThorTV : MonoBehaviour
{
	// These variables are controller the animation.
	// All values are in seconds.
	private float _duration = 5.0f;
	private float _fadeIn = 1.0f;
	private float _fadeOut = 1.0f;

    private bool _needLoadNewTexture = true;
    private bool _newTextureLoaded = false;

    private int _currentIndex = 0;
    private float _timeCounter = 0.0f;

    private Material _tvMaterial = null;
    private List<ContentItem> _recommandList = null;

    private void OnEnable()
    {
        TVRecommandModel.Instance.OnDataChanged += _OnDataChanged;
    }

    private void OnDisable()
    {
        TVRecommandModel.Instance.OnDataChanged -= _OnDataChanged;
    }

    private void Awake()
    {
        _tvMaterial = GetComponent<MeshRenderer>().material;
    }

    private void Start()
    {
        _tvMaterial.SetFloat("_AlphaMask", 1.0f);
        _recommandList = TVRecommandModel.Instance.GetRecommandList();
        _currentIndex = 0;
    }

    private void Update()
    {
        // Attentions please!
        // This part runs in a loop.
        // time scale is an important factor here.
        // To avoid a wrong result, time scale must be a positive float number.
        if (null != _recommandList && _recommandList.Count > 0)
        {
            if (_timeCounter < _fadeIn)//1
            {
                Texture texture = null;
                if (_needLoadNewTexture)
                {
                    LogUtil.LogWithPrefix("ThorTV NeedLoadNewTexture", "Microlog Obdator: ");
                    // Load a new Texture, and replace it.
                    _newTextureLoaded = _FindNextAvailableIndex(out texture);
                    if (_newTextureLoaded)
                    {
                        LogUtil.LogWithPrefix("ThorTV Texture Replaced!", "Microlog Obdator: ");
                        _tvMaterial.mainTexture = texture;
                    }

                    _needLoadNewTexture = false;
                }
                if (_newTextureLoaded)
                {
                    _tvMaterial.SetFloat("_AlphaMask", _timeCounter / _fadeIn);

                }
            }
            else if (_timeCounter >= _fadeIn && _timeCounter <= _fadeIn + _duration)//2
            {
                if (_newTextureLoaded)
                {
                    _tvMaterial.SetFloat("_AlphaMask", 1.0f);
                }
            }
            else if (_timeCounter < _fadeIn + _duration + _fadeOut)//3
            {
                if (_newTextureLoaded)
                {
                    _tvMaterial.SetFloat("_AlphaMask", _fadeIn + _duration + _fadeOut - _timeCounter);
                }
            }
            else // 4.
            {
                // The time counter is increase by multiplying deltaTime, so that the value have deviation.
                // we just decrease the duration time.
                _timeCounter -= (_fadeIn + _duration + _fadeOut);

                // Ready for next Texture, We set a false value before Texture has been replaced.
                if (_newTextureLoaded) 
                {
                    _tvMaterial.SetFloat("_AlphaMask", 0.0f);
                }

                _needLoadNewTexture = true;
            }
            _timeCounter += Time.deltaTime;
        }
    }

    public void OnClick()
    {
        if (SceneUtil.IsInPreStage)
            return;

        UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_WATCH_TV);
        LogUtil.LogWithPrefix("ThorTV OnClick!", "Microlog Obdator: ");

        if(null != _recommandList && _recommandList.Count > 0)
        {
            ContentItem item = _recommandList[_currentIndex];

            if(item is VideoResItem)
            {
                (item as VideoResItem).Play();
            }
        }
    }

    //==========================================
    // Private
    //============================================
    private void _OnDataChanged()
    {
        LogUtil.LogWithPrefix("_OnDataChanged", "Microlog Obdator: ");
        _recommandList = TVRecommandModel.Instance.GetRecommandList();
        _currentIndex = 0;
    }

    private bool _FindNextAvailableIndex(out Texture texture)
    {
        texture = null;
        if (null != _recommandList && _recommandList.Count > 0)
        {
            int length = _recommandList.Count;
            for(int i = 1; i <= length; ++ i)
            {
                // 'length' make sure result is positive.
                int index = (_currentIndex + i + length) % length;

                ContentItem item = _recommandList[index];
                texture = SpriteManager.Instance.GetTexture(item.ThumbnailUrl);
                if (null != texture)
                {
                    LogUtil.LogWithPrefix("ThorTV currentIndex: " + index, "Microlog Obdator: ");
                    _currentIndex = index;
                    return true;
                }
            }
        }

        return false;
    }
}
