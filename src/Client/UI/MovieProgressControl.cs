/*
 * Binds a slider to the playback position of the MediaPlayerCtrl on the EventSystem object, and
 * seeks when a pointer is released over the bar. OnEnable and Update set the slider to position
 * over duration; Update does so every 0.05-second counter tick, and not between DragBegin and
 * DragEnd. Slider changes update the movie UI's current-time label, and OnPointerUp derives a seek
 * fraction from where the laser reticle sits along the bar. Duration comes from ApplicationModel's
 * video data when it is positive, otherwise from the player.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Client.ByAndroid.Bridge;
using Client.Util;

namespace Client.UI
{
    public class MovieProgressControl : MonoBehaviour
    {
        public static MovieProgressControl Instance { get; private set; }
        private Slider _slider;
        private RectTransform _sliderRect;

        private GameObject _gameobject;

        private Transform _previewTransform;
        private Image _previewImage;

        private MediaPlayerCtrl _mMediaPlayerCtrl;
        private Vector3 startPosition = new Vector3(float.MinValue, 0f, 0f);
        private bool _isInDragMode = false;
        private RectTransform _rectTransform;

        private Counter _updateCounter = new Counter(0.05f);

        private void Awake()
        {
            _gameobject = this.transform.parent.gameObject;
            _slider = this.GetComponent<Slider>();
            _sliderRect = _slider.GetComponent<RectTransform>();
            _previewTransform = this.transform.Find("Preview");
            _previewImage = this.transform.Find("Preview/Image").GetComponent<Image>();
            _rectTransform = this.GetComponent<RectTransform>();

            if (null != _slider)
            {
                _slider.onValueChanged.AddListener(this._OnSliderValueChanged);
            }
            this.ShowPreview(false);
            Instance = this;
        }

        private void Start()
        {
            // The player is found in Start, so an OnEnable before that skips the sync while the
            // field is still null.
            _mMediaPlayerCtrl = GameObject.Find("EventSystem").GetComponent<MediaPlayerCtrl>();
        }

        private void OnEnable()
        {
            if(null != _mMediaPlayerCtrl)
            {
                int totalDuration = this._GetTotalDuration();
                // A zero duration gives 0 rather than dividing by zero.
                if(totalDuration != 0)
                {
                    this._slider.value = (float)_mMediaPlayerCtrl.GetSeekPosition() / totalDuration;
                }
                else
                {
                    this._slider.value = 0.0f;
                }
            }
        }

        private void OnDestroy()
        {
            if (null != _slider)
            {
                _slider.onValueChanged.RemoveAllListeners();
            }

            Instance = null;
        }

        private void Update()
        {
            if(!_isInDragMode && _updateCounter.Increase(Time.deltaTime))
            {
                _updateCounter.Reset();
                int currentPosition = this._mMediaPlayerCtrl.GetSeekPosition();
                int totalDuration = this._GetTotalDuration();

                if(totalDuration != 0)
                {
                    this._slider.value = (float)currentPosition / totalDuration;
                }
                else
                {
                    this._slider.value = 0.0f;
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
			var enterPoint = LaserPointer.Instance.Reticle.transform.position;

			// Only the x/z offset between the reticle and the bar's center is used, so the
			// distance is measured in the floor plane and ignores height.
			float dValue = enterPoint.x - this.transform.position.x;
			float hValue = enterPoint.z - this.transform.position.z;
			float hDistance = (dValue*dValue +  hValue*hValue);

			float distance = (float)Math.Sqrt (hDistance);

			// 向左为负向，向右为正向
			float toLoadSliderValue = 0.0f;
			float length = 3.0f;
			float offset = length / 2;

			// The sign of the offset depends on which side of z 0 the bar is on: at z >= 0 a
			// smaller x means the negative side, and at z < 0 the sign flips.
			float direction = 1.0f;

			// 向前
			if(this.transform.position.z >= 0)
			{
				if(dValue <= 0)
				{
					direction = -1;
				}
				else
				{
					direction = 1;
				}
			}
			else if(this.transform.position.z < 0)
			{
				if(dValue <= 0)
				{
					direction = 1;
				}
				else
				{
					direction = -1;
				}
			}
		
			distance *= direction;

			// Maps the signed offset along a 3-unit bar to 0 to 1, with the center at 0.5; 0.9 to
			// the right gives (1.5 + 0.9) / 3 = 0.8.
			toLoadSliderValue = (offset + distance)/length;

			// 向前
			if (this.transform.position.z == 0 && dValue == 0) 
			{
				// When the bar is at z 0 and the reticle shares its x, the sign comes from the
				// reticle's own x and z quadrant.
				float sig = 1.0f;

				if(enterPoint.x <=0 )
				{
					if(enterPoint.z >= 0)
					{
						sig = 1;
					}
					else
					{
						sig = -1;
					}
				}
				else
				{
					if(enterPoint.z >= 0)
					{
						sig = -1;
					}
					else
					{
						sig = 1;
					}
				}
				distance *= sig;
				toLoadSliderValue = (offset + distance)/length;
			}

            // The reticle can land past the bar's ends; 1.7, for example, becomes 1.
            toLoadSliderValue = Mathf.Clamp01(toLoadSliderValue);
            this._slider.value = toLoadSliderValue;

            int totalDuration = this._GetTotalDuration();
            // The seek target is in the duration's units; 0.8 of 120000 gives 96000.
            int toLoadPosition = (int)(totalDuration * toLoadSliderValue);

            this._mMediaPlayerCtrl.SeekTo(toLoadPosition, true);

            if (null != VideoController.Instance && null!=ApplicationModel.VideoData)
			{
				VideoController.Instance.ResetHiddenCounter ();
            }
            // A seek made while paused also resumes playback.
            if(this._mMediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            {
                this._mMediaPlayerCtrl.Play();
            }
        }

        public void UpdateProgress()
        {
            int totalDuration = this._GetTotalDuration();
            this._slider.value = totalDuration != 0 ? (float)this._mMediaPlayerCtrl.GetSeekPosition() / totalDuration : 0.0f;
        }

        public void ShowPreview(bool isShow)
        {
            this._previewTransform.gameObject.SetActive(isShow);
        }

        public void UpdateHoverPosition(Vector3 worldPosition)
        {
            Vector3 localPositionInProgress = this.transform.InverseTransformPoint(worldPosition);
            this._previewTransform.localPosition = new Vector3(localPositionInProgress.x, this._previewTransform.localPosition.y, this._previewTransform.localPosition.z);

            float width = this._rectTransform.rect.width;
            // With width 300 and local x -75, this gives (-75 + 150) / 300 = 0.25; the result is
            // only logged.
            float percent = (localPositionInProgress.x + width / 2.0f) / width;
            LogUtil.LogWithPrefix("Percent:" + percent.ToString ());
        }

        public void DragBegin()
        {
            // Starting a drag reopens the movie UI when this control is not active in the
            // hierarchy.
            if(!this.gameObject.activeInHierarchy && null != MovieUI.Instance)
            {
                MovieUI.Instance.gameObject.SetActive(true);
            }

            this._isInDragMode = true;
            LogUtil.LogWithPrefix("DragBegin");
        }

        public void DragEnd()
        {
            this._isInDragMode = false;
            LogUtil.LogWithPrefix("DragEnd");
        }

        public float Progress
        {
            set
            {
                value = Mathf.Clamp01(value);
                if(value != this._slider.value)
                {
                    this._OnSliderValueChanged(value);
                }
                this._slider.value = value;
            }

            get
            {
                return this._slider.value;
            }
        }

        private void _OnSliderValueChanged(float value)
        {
            MediaPlayerCtrl.MEDIAPLAYER_STATE state = _mMediaPlayerCtrl.GetCurrentState();
            // Only in the playing or paused state does the label show the position the slider
            // points to; in any other state it shows 0.
            if(state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING ||
                state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            {
                int totalDuration = this._GetTotalDuration();
                int toLoadPosition = (int)(totalDuration * this._slider.value);

                if (null != MovieUI.Instance)
                {
                    MovieUI.Instance.UpdateCurrentTime(toLoadPosition);
                }
            }
            else{
                MovieUI.Instance.UpdateCurrentTime(0);
            }
        }

        private int _GetTotalDuration()
        {
            int totalDuration = 0;
            // A positive video-data duration wins; a null VideoData or a zero duration falls back
            // to the player's, and the cast truncates to int.
            if (null != ApplicationModel.VideoData && ApplicationModel.VideoData.DurationInMillisecond > 0)
            {
                totalDuration = (int)ApplicationModel.VideoData.DurationInMillisecond;
            }
            else
            {
                totalDuration = _mMediaPlayerCtrl.GetDuration();
            }

            return totalDuration;
        }
    }
}
