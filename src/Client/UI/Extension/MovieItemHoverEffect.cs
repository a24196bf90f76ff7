/*
 * Moves a movie list item along local z while it is pointed at, spins a loading icon until the
 * item's texture has a sprite, and on click plays the video numbered from the clicked object's
 * name and hides the movie list. Pointer enter and exit set a from/to pair and a start time, and
 * Update interpolates z from them each frame. Enable and disable snap z back to 0 and clear the
 * hover flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Client.Util;
using UnityEngine.UI;
namespace Client.UI.Extension
{
    public class MovieItemHoverEffect : EventTrigger
	{
		private RectTransform _rectTransform;
		private Image _videoImage;
		private Transform _loadingImageTransform;

		/// <summary>
		/// Local z offset the item moves to while hovered.
		/// </summary>
		private readonly float _bigFacter = -0.1f;

		private float _speed = 0.15f;
		private float _from = 0;
		private float _to = 0;
		private bool _isPointerEnter = false;
		private float _changeTime = 0;

		private Vector3 _depthDirection;

		public float RotateSpeed = 200f;

		private void Awake()
		{
			_rectTransform = this.GetComponent<RectTransform>();
			_videoImage = this.transform.Find("Texture").GetComponent<Image>();
			_loadingImageTransform = this.transform.Find("LoadingImage").GetComponent<RectTransform>();
		}

		private void OnEnable()
		{
            _to = _from = 0.0f;
            this._rectTransform.localPosition = new Vector3(this._rectTransform.localPosition.x,
                this._rectTransform.localPosition.y, 0);
			_isPointerEnter = false;
            _depthDirection = -(this.transform.root.forward);
        }

        private void OnDisable()
        {
            _to = _from = 0.0f;
            this._rectTransform.localPosition = new Vector3(this._rectTransform.localPosition.x,
                this._rectTransform.localPosition.y, 0);
			_isPointerEnter = false;
        }

		private void Update()
		{
			// The factor grows with time since the last enter or exit, and Lerp clamps it at 1. At
			// speed 0.15 the target is reached about 6.7 seconds after the change; 2 seconds after
			// enter z = Lerp(0, -0.1, 0.3) = -0.03.
			float d = Mathf.Lerp(_from, _to, _speed * (Time.time - _changeTime));
            this._rectTransform.localPosition = new Vector3(this._rectTransform.localPosition.x,
                this._rectTransform.localPosition.y, d);

			// While hovered, VideoController's hidden counter is reset every frame.
			if(_isPointerEnter)
			{
				if(null != VideoController.Instance)
				{
					VideoController.Instance.ResetHiddenCounter ();
				}
			}

			if(_videoImage.sprite == null)
			{
				_loadingImageTransform.gameObject.SetActive(true);
				_loadingImageTransform.Rotate(new Vector3(0, 0, Time.deltaTime * RotateSpeed));
			}
			else
			{
                _loadingImageTransform.gameObject.SetActive(false);
			}
		}
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            _to = _bigFacter;
            _from = 0.0f;
            _isPointerEnter = true;
            _changeTime = Time.time;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            _to = 0.0f;
            _from = _bigFacter;
            _isPointerEnter = false;
            _changeTime = Time.time;
        }

		public override void OnPointerClick(PointerEventData eventData)
		{
			base.OnPointerClick(eventData);

			GameObject obj = eventData.pointerPress;
			MovieListUI.Instance.PlayVideo(Formatter.NumPostfix(obj.name));
			MovieListUI.Instance.Show (false);
		}
	}
}
