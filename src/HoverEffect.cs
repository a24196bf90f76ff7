/*
 * Gives hover feedback. On enter it shows the optional child "BorderImage", plays the hover sound
 * and sends "OnHoverIn" to this object. On exit it hides the border and sends "OnHoverOut". While
 * the pointer stays over the object, Update raises the border's alpha as the 0.3 s counter
 * advances. The counter resets whenever the object is not hovered, so each new hover fades in from
 * the start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.Util;

public class HoverEffect : EventTrigger
{
    private bool _isHover = false;
    
    Transform _t;

    Vector3 _startPos = Vector3.zero;
    float _fadeTime = 0.3f;
    private Image _borderImage;
    private Counter _borderFadeCounter;

    void Awake()
    {
        _t = transform;

        _borderFadeCounter = new Counter(_fadeTime);

        // The border is optional, and every later use checks it for null.
        if (null != _t.Find("BorderImage"))
        {
            _borderImage = _t.Find("BorderImage").GetComponent<Image>();

            _borderImage.gameObject.SetActive(false);
        }
    }


    void Update()
    {
        if (null != _borderImage)
        {
            if (_isHover)
            {
                _borderFadeCounter.Increase(Time.deltaTime);
                // Alpha follows the counter's percentage, and the colour is forced to white.
                _borderImage.color = new Color(1, 1, 1, _borderFadeCounter.GetPercentage());
            }
            else
            {
                _borderFadeCounter.Reset();
            }
        }
    }

    void OnEnable()
    {
        _startPos = _t.position;
    }

    /// <summary>
    /// Hides the border so it is not left showing if the object is disabled while hovered.
    /// </summary>
    void OnDisable()
    {
        if (null != _borderImage)
        {
            _borderImage.gameObject.SetActive(false);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        _isHover = true;
        _HoverIn();

        if(null != AudioManager.Instance)
        {
            AudioManager.Instance.PlayAudio(AudioManager.SceneAndioType.Hover, Vector3.zero);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        _isHover = false;
        _HoverOut();
    }

    private void _HoverIn()
    {
        if (null != _borderImage)
        {
            _borderImage.gameObject.SetActive(true);
        }

        this.gameObject.SendMessage("OnHoverIn", SendMessageOptions.DontRequireReceiver);
    }

    private void _HoverOut()
    {
        if (null != _borderImage)
        {
            _borderImage.gameObject.SetActive(false);
        }

        this.gameObject.SendMessage("OnHoverOut", SendMessageOptions.DontRequireReceiver);
    }
}
