/*
 * Scales a UI element up to 1.15 while it is pointed at and back to 1 on exit, interpolating in
 * Update from the time of the last change. While hovered, it keeps VideoController's hidden
 * counter reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Client.Util;
namespace Client.UI.Extension
{
	public class UIHoverEffect : EventTrigger
	{
		private RectTransform _rectTransform;

		private readonly float _bigFacter = 1.15f;

		private float _speed = 0.5f;
		private float _from = 1.0f;
		private float _to = 1.0f;
		private bool _isPointerEnter = false;
		private float _changeTime = 0;

		private void Awake()
		{
			_rectTransform = this.GetComponent<RectTransform>();
		}

		private void OnEnable()
		{
            // Enabling or disabling drops any hover state, so the element comes back at normal
            // size.
            _to = _from = 1.0f;
            this._rectTransform.localScale = Vector3.one;
			_isPointerEnter = false;
		}

        private void OnDisable()
        {
            _to = _from = 1.0f;
            this._rectTransform.localScale = Vector3.one;
			_isPointerEnter = false;
        }

		private void Update()
		{
			// At speed 0.5 the target is reached 2 seconds after the change; 1 second after enter
			// gives d = Lerp(1, 1.15, 0.5) = 1.075, with z kept at 1.
			float d = Mathf.Lerp(_from, _to, _speed * (Time.time - _changeTime));
            this._rectTransform.localScale = new Vector3(d, d, 1);

			if(_isPointerEnter)
			{
				if(null != VideoController.Instance)
				{
					VideoController.Instance.ResetHiddenCounter ();
				}
			}
		}

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            _to = _bigFacter;
            _from = 1.0f;
            _isPointerEnter = true;
            _changeTime = Time.time;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            _to = 1.0f;
            _from = _bigFacter;
            _isPointerEnter = false;
            _changeTime = Time.time;
        }
	}
}
