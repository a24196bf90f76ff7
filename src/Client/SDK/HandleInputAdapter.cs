/*
 * Turns the VR controller state, read each frame, into events: back button release, vertical
 * scroll and horizontal page flips. The single instance is created on first access, on its own
 * object that survives scene loads.
 */
using System;
using TalriRix.Util;
using UnityEngine;

namespace Client.SDK
{
    /// <summary>
    /// 手柄输入适配：把VR SDK的手柄状态转换为点击、返回、上下滑动和左右翻页事件
    /// </summary>
    public class HandleInputAdapter : MonoBehaviour
    {
        private static HandleInputAdapter _instance;

        public static HandleInputAdapter Instance
        {
            get
            {
                if (null == _instance)
                {
                    GameObject go = new GameObject("HandleInputAdapterObj");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<HandleInputAdapter>();
                }
                return _instance;
            }
        }

        public event Action OnClickReturnButtonEvent;
        public event Action<float, float> OnUpdownScroll;
        public event Action<bool> OnLeftRightPageScroll;

        public bool ClickButtonUp
        {
            get { return null != InputManager.ControllerState && InputManager.ControllerState.ClickButtonUp; }
        }

        private void Update()
        {
            ControllerState state = InputManager.ControllerState;
            if (null == state)
            {
                return;
            }
            if (state.BackButtonUp && null != OnClickReturnButtonEvent)
            {
                OnClickReturnButtonEvent();
            }
            // Whichever axis moves more wins, and ties go to vertical. For example, (0.5, 0.5)
            // scrolls by 0.5, while (-0.4, 0.1) flips a page with true because x is negative.
            Vector2 delta = state.TouchPadDelta;
            if (delta.y != 0 && Mathf.Abs(delta.y) >= Mathf.Abs(delta.x))
            {
                // When vertical wins but nothing listens to scrolling, no page event fires either.
                if (null != OnUpdownScroll)
                {
                    OnUpdownScroll(delta.y, Time.deltaTime);
                }
            }
            else if (delta.x != 0 && null != OnLeftRightPageScroll)
            {
                OnLeftRightPageScroll(delta.x < 0);
            }
        }
    }
}
