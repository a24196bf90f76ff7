/*
 * Defines a base action with an empty Perform and a JumpAction that moves to a target UI type.
 * Outside the launcher scene, the desktop, app center, video center and download center targets
 * store the target in SceneUtil.CurrentUIType and load scene index 3 asynchronously; inside the
 * launcher, the target view is shown directly. The video player target loads scene index 2 unless
 * the current scene is a 360 or home scene.
 */
using System;

namespace Assets.Client.Action
{
    /// <summary>
    /// 跳转动作基类
    /// </summary>
    /// <remarks>
    /// 以目标状态为基础，进行场景管理
    /// </remarks>
    public class ActionBase
    {
        /// <summary>
        /// Does nothing in the base class, so calling base.Perform from a subclass is harmless.
        /// </summary>
        public virtual void Perform()
        {
        }
    }

    /// <summary>
    /// 跳转动作
    /// </summary>
    public class JumpAction : ActionBase
    {
        /// <summary>
        /// Fixed at construction and read by every jump helper.
        /// </summary>
        private global::Client.Util.SceneUtil.UIType _targetType;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="targetType">目标场景类型</param>
        public JumpAction(global::Client.Util.SceneUtil.UIType targetType)
        {
            _targetType = targetType;
        }

        /// <summary>
        /// 执行跳转逻辑
        /// </summary>
        public override void Perform()
        {
            //根据所在场景对当前场景实施管理
            base.Perform();
            // UI types without a case here are ignored, and Perform does nothing for them.
            switch (_targetType)
            {
                case global::Client.Util.SceneUtil.UIType.Desktop:
                    _JumpDesktop();
                    break;
                case global::Client.Util.SceneUtil.UIType.AppLauncher:
                    _JumpAppCenter();
                    break;
                case global::Client.Util.SceneUtil.UIType.VideoLauncher:
                    _JumpVideoCenter();
                    break;
                case global::Client.Util.SceneUtil.UIType.VideoPlayer:
                    _JumpVideoPlayer();
                    break;
                case global::Client.Util.SceneUtil.UIType.DownloadCenter:
                    _JumpDownloadCenter();
                    break;
            }
        }

        private void _JumpDesktop()
        {
            if (!global::Client.Util.SceneUtil.IsLauncher)
            {
                // The target is recorded before LoadScene, so it is already stored when the scene
                // load begins.
                global::Client.Util.SceneUtil.CurrentUIType = _targetType;
                AsyncSceneLoader.Instance.LoadScene(3);
            }
            else
            {
                global::Client.Util.SceneUtil.Show(global::Client.Util.SceneUtil.UIType.Desktop);
            }
           
        }

        private void _JumpVideoCenter()
        {
            if (!global::Client.Util.SceneUtil.IsLauncher)
            {
                global::Client.Util.SceneUtil.CurrentUIType = _targetType;
                AsyncSceneLoader.Instance.LoadScene(3);
            }
            else
            {
                global::Client.Util.SceneUtil.Show(global::Client.Util.SceneUtil.UIType.VideoLauncher);
            }
        }

        private void _JumpAppCenter()
        {
            if (!global::Client.Util.SceneUtil.IsLauncher)
            {
                global::Client.Util.SceneUtil.CurrentUIType = _targetType;
                AsyncSceneLoader.Instance.LoadScene(3);
            }
            else
            {
                global::Client.Util.SceneUtil.Show(global::Client.Util.SceneUtil.UIType.AppLauncher);
            }
        }

        private void _JumpDownloadCenter()
        {
            if (!global::Client.Util.SceneUtil.IsLauncher)
            {
                global::Client.Util.SceneUtil.CurrentUIType = _targetType;
                AsyncSceneLoader.Instance.LoadScene(3);
            }
            else
            {
                global::Client.Util.SceneUtil.Show(global::Client.Util.SceneUtil.UIType.DownloadCenter);
            }
        }

        private void _JumpVideoPlayer()
        {
            // No CurrentUIType is recorded for this target; in a 360 or home scene the call does
            // nothing.
            if (!global::Client.Util.SceneUtil.Is360Scene && !global::Client.Util.SceneUtil.IsHomeScene)
            {
                AsyncSceneLoader.Instance.LoadScene(2);
            }
        }
    }

}
