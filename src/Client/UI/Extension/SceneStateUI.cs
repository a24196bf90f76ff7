/*
 * Shows a buffering indicator in front of the viewer's head when the media player has buffered
 * past a delay while the movie UI is hidden. It can also queue a toast, guarded by the player's
 * DefinitionHasShow flag, when buffering lasts long or repeats. Update calls _UpdateBufferingState
 * each frame; that method drives two counters and a queue of timestamps, and Reset clears the long
 * counter and the queue.
 */
using System.Collections;
using System.Collections.Generic;
using Client.UI.Message;
using Client.SDK;
using UnityEngine;
using Client.Util;

namespace Client.UI.Extension
{
    public class SceneStateUI : MonoBehaviour
    {
        public static SceneStateUI Instance { get; private set; }

        private float _distance = 2f;
        private float _delaySeconds = 2f;

        private bool _lastBufferingState;

        private GameObject _bufferingImage;

        private Counter _delayCounter;

        private Queue<float> _bufferingTimestampQueue = new Queue<float>();

        private Counter _bufferingCounter = new Counter(10.0f);

        private void Awake()
        {
            _bufferingImage = this.transform.Find("Buffering").gameObject;

            Instance = this;
        }

        private void Start()
        {
            _delayCounter = new Counter(_delaySeconds);
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        private void Update()
        {
            bool show = false;
            if (null != MediaPlayerCtrl.Instance && null != MovieUI.Instance)
            {
                // The non-short-circuit & runs _UpdateBufferingState every frame, even while the
                // movie UI is open, so its counters keep advancing.
                show = !MovieUI.Instance.gameObject.activeInHierarchy & this._UpdateBufferingState();
            }

            // The indicator is placed only on the frame it turns on, so it then stays fixed in the
            // world instead of following the head.
            if (show && !_bufferingImage.activeInHierarchy)
            {
                Quaternion rotation = SDKAdapter.Instance.GetHeadQuaternion();
                Vector3 position = SDKAdapter.Instance.GetHeadPosition();

                // Puts it 2 units along the head's forward direction and drops roll so it stays
                // upright.
                Vector3 direction = rotation * Vector3.forward;
                this.transform.position = position + direction * this._distance;

                Vector3 eulerAngles = rotation.eulerAngles;
                eulerAngles.z = 0.0f;

                this.transform.rotation = Quaternion.Euler(eulerAngles);
            }

            _bufferingImage.SetActive(show);
        }

        public void Reset()
        {
            _bufferingCounter.Reset();
            _bufferingTimestampQueue.Clear();
        }

        private bool _UpdateBufferingState()
        {
            bool currentBuffering = MediaPlayerCtrl.Instance.IsBuffering;
            if (currentBuffering)
            {
                float deltaTime = Time.deltaTime;

                // Continuous buffering that fills the 10-second counter queues the toast once, if
                // the flag is unset and videoDefinition is 1; the counter then restarts.
                if(_bufferingCounter.Increase(deltaTime))
                {
                    if(null!=MediaPlayerCtrl.Instance 
                        && !MediaPlayerCtrl.Instance.DefinitionHasShow 
                        && ApplicationModel.videoDefinition == 1)
                    {
                        MediaPlayerCtrl.Instance.DefinitionHasShow = true;
                        UIToastQueue.Enqueue("可能网络不够给力，可在播放设置中切换为标清");
                    }

                    _bufferingCounter.Reset();
                }

                // Buffering counts as showing only after the 2-second delay counter fills, so
                // shorter stalls return false.
                if (_delayCounter.Increase(deltaTime))
                {

                    // Records the start of each delayed episode. With three entries, if the oldest
                    // is under 20 seconds old, the toast is shown and the history cleared;
                    // episodes at 5, 12 and 22 give 22 - 5 = 17 < 20.
                    if (!_lastBufferingState 
                        && !MediaPlayerCtrl.Instance.DefinitionHasShow 
                        && ApplicationModel.videoDefinition == 1)
                    {
                        _bufferingTimestampQueue.Enqueue(Time.time);
                        if (_bufferingTimestampQueue.Count > 2)
                        {
                            float oldTime = _bufferingTimestampQueue.Dequeue();

                            if ((Time.time - oldTime) < 20f)
                            {
                                MediaPlayerCtrl.Instance.DefinitionHasShow = true;
                                UIToastQueue.Enqueue("可能网络不够给力，可在播放设置中切换为标清");
                                _bufferingTimestampQueue.Clear();
                            }
                        }

                        
                    }

                    _lastBufferingState = true;
                    return true;
                }
                else
                {
                    _lastBufferingState = false;
                    return false;
                }
            }
            else
            {
                // Any frame without buffering restarts both counters, so both measure only
                // continuous buffering.
                _delayCounter.Reset();
                _bufferingCounter.Reset();
                _lastBufferingState = false;
                return false;
            }
        }
    }
}
