/*
 * Drives one entry in a content-category menu. Awake looks up the child "Hover" object, the "Text"
 * label and the entry's own Image and CurvedUIVertexEffect, and every other method relies on
 * these. Hover events show or hide the hover child, and OnEnable resets it to hidden. A click is
 * sent up the hierarchy with the result of NumPostfix on the object's name. Highlight swaps the
 * background color and rebuilds the curved graphic.
 */
using Client.Util;
using Client.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI.Thor
{
    /// <summary>
    /// Class for menu item of content categories
    /// </summary>
    public class ThorContentMenuItemUI : MonoBehaviour
    {
        private GameObject _hoverGameObject;
        private Text _text;
        private Image _image;
        private Image _hoverImage;
        private CurvedUIVertexEffect _vertexEffect;

        // Event handler
        public void OnHoverIn()
        {
            _hoverGameObject.SetActive(true);
        }
        public void OnHoverOut()
        {
            _hoverGameObject.SetActive(false);
        }
        public void OnClick()
        {
            // SendMessageUpwards calls OnClickMenuParent on this object and its ancestors; the
            // only identifying argument comes from the object's name, so renaming the object
            // changes what the receiver gets.
            transform.SendMessageUpwards("OnClickMenuParent", gameObject.name.NumPostfix());
        }
        public void Highlight(bool isHighlight)
        {
            _image.color = isHighlight ? UIUtil.BUTTON_SELECTED_COLOR : UIUtil.MENU_DEFAULT_BACKGROUND_COLOR;
            // Rebuild the CurvedUI geometry after the color change so the curved graphic is
            // regenerated with the new color.
            _vertexEffect.ReconstructGraphic();
        }
        public void Show(bool isShow)
        {
            gameObject.SetActive(isShow);
        }
        public void SetText(string text)
        {
            _text.text = text;
        }
        public void SetSprite(Sprite sp)
        {
            // Both images get the same sprite, but each is marked dirty only when its sprite
            // actually changes, so repeated calls with the same sprite trigger no rebuild.
            if (_image.sprite != sp)
            {
                _image.sprite = sp;
                _image.SetAllDirty();
            }
            if (_hoverImage.sprite != sp)
            {
                _hoverImage.sprite = sp;
                _hoverImage.SetAllDirty();
            }
            
        }
        public string MenuName { get { return _text.text; } set { _text.text = value; } }

        // Inner
        private void Awake()
        {
            _Init();
        }
        private void OnEnable()
        {
            // Every activation starts with the hover overlay hidden, whatever state it was in when
            // the entry was disabled.
            _hoverGameObject.SetActive(false);
        }
        private void _Init()
        {
            // The children must be named exactly "Hover" and "Text"; if one is missing, Find
            // returns null and this line or the next throws.
            _hoverGameObject = transform.Find("Hover").gameObject;
            _text = transform.Find("Text").GetComponent<Text>();
            _image = transform.GetComponent<Image>();
            _vertexEffect = transform.GetComponent<CurvedUIVertexEffect>();
            _hoverImage = _hoverGameObject.GetComponent<Image>();
        }
    }
}
