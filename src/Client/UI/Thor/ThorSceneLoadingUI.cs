using UnityEngine;
using Client.SDK;

namespace Client.UI.Thor
{
    /// <summary>
    /// Thor scene loading UI.
    /// </summary>
    public class ThorSceneLoadingUI : MonoBehaviour
    {
        public static ThorSceneLoadingUI Instance { get; private set; }

        void Awake()
        {
            // If the scene changes, the UI needs not to Destroy.
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Show self with recenter.
        /// </summary>
        /// <param name="isShow">If set to <c>true</c> is show.</param>
        public void Show(bool isShow)
        {
            if (isShow)
            {
                SDKAdapter.Instance.Recenter();
            }
			gameObject.SetActive(isShow);
		}
    }
}
