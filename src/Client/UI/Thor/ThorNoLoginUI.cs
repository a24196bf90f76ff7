using UnityEngine;
using Client.ByAndroid.Bridge;
using Client.Util;

namespace Client.UI.Thor
{
    /// <summary>
    /// Thor no login UI.
    /// 
    /// No login Scene.
    /// </summary>
	public class ThorNoLoginUI : MonoBehaviour
    {
        public static ThorNoLoginUI Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }
    }
}
