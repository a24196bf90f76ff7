/*
 * Defines small, self-handling messages, mostly for media player callbacks, that ShortMessageQueue
 * holds and the per-frame loop runs through DoHandle. DoHandle calls the virtual _Handler, which
 * each subclass overrides with its own action on a player or progress singleton. Each subclass
 * does nothing beyond logging when its singleton is absent. The reload message also empties the
 * short queue after reloading.
 */
using Client.Controller;
using Client.UI;
using Client.UI.Extension;
using Client.UI.Message;
using Client.Util;
using UnityEngine;

namespace Client.ByAndroid.Message
{
    /// <summary>
    /// 原声基类短消息(精简消息)
    /// </summary>
    public class ShortMessage
    {
        public string MessageType;

        public ShortMessage(string messageType)
        {
            MessageType = messageType;
        }

        /// <summary>
        /// Public entry point used by the polling loop. It delegates to the overridable _Handler.
        /// </summary>
        public void DoHandle()
        {
            _Handler();
        }

        /// <summary>
        /// The base handler does nothing, so a plain ShortMessage taken from the queue has no
        /// effect.
        /// </summary>
        protected virtual void _Handler()
        {
        }
    }

    /// <summary>
    /// 通知缓冲状态
    /// </summary>
    public class MediaBufferingShortMessage : ShortMessage
    {
        /// <summary>
        /// Buffering percentage, passed unchanged to the player.
        /// </summary>
        public int Percent;

        public MediaBufferingShortMessage(string messageType, int percent) : base(messageType)
        {
            Percent = percent;
        }

        protected override void _Handler()
        {
            LogUtil.LogWithPrefix("PlayerControlCallback onBufferingUpdate percent=" + Percent, "AppTrace Sample: ");
            if (null != MediaPlayerCtrl.Instance)
            {
                MediaPlayerCtrl.Instance.SetPercent(Percent);
            }
        }
    }

    /// <summary>
    /// 可以播放
    /// </summary>
    public class MediaPlayShortMessage : ShortMessage
    {
        public MediaPlayShortMessage(string messageType) : base(messageType)
        {

        }

        protected override void _Handler()
        {
            if (null != MediaPlayerCtrl.Instance)
            {
                // Clears the player's buffering flag when the player reports it can play.
                MediaPlayerCtrl.Instance.IsBuffering = false;
            }
        }
    }

    /// <summary>
    /// 跳转成功完成
    /// </summary>
    public class MediaSeekCompleteMessage : ShortMessage
    {
        public MediaSeekCompleteMessage(string messageType) : base(messageType)
        {
        }

        protected override void _Handler()
        {
            LogUtil.LogWithPrefix("~~~~~~~~~~~~~~~MediaSeekCompleteMessage Handler~~~~~~~~~~~~~~", "AppTrace Sample: ");
            if (null != MovieProgressControl.Instance)
            {
                MovieProgressControl.Instance.UpdateProgress();
            }
        }
    }

    /// <summary> 
    /// 不可以调整进度
    /// </summary>
    public class MediaNotSeekableMessage : ShortMessage
    {
        public MediaNotSeekableMessage(string messageType) : base(messageType)
        {
        }

        protected override void _Handler()
        {
            LogUtil.LogWithPrefix("~~~~~~~~~~~~~~~MediaNotSeekableMessage~~~~~~~~~~~~~~", "AppTrace Sample: ");
            if (null != MediaPlayerCtrl.Instance)
            {
                // manualSeek acts as a one-shot flag: if it is set, one not-seekable report is
                // absorbed and the flag is reset. Otherwise the user gets a toast saying live
                // video cannot be seeked.
                if (MediaPlayerCtrl.Instance.manualSeek)
                {
                    MediaPlayerCtrl.Instance.manualSeek = false;
                }
                else
                {
                    UIToastQueue.Enqueue("视频直播无法执行跳转操作");
                }
            }
        }
    }

    /// <summary>
    /// 调用Reload方法
    /// </summary>
    public class MediaReloadMessage : ShortMessage
    {
        public MediaReloadMessage(string messageType) : base(messageType)
        {
        }

        protected override void _Handler()
        {
            LogUtil.LogWithPrefix("~~~~~~~~~~~~~~~MediaReloadMessage Handler~~~~~~~~~~~~~~", "AppTrace Sample: ");
            if (MediaPlayerCtrl.Instance != null)
            {
                MediaPlayerCtrl.Instance.Reload();
            }
            // Clearing after the reload drops every short message still pending, so none queued
            // before the reload is handled after it.
            ShortMessageQueue.Clear();
        }
    }
}
