using System;
using UnityEngine;
using TalriRix.Util;

using Client.Util;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.SDK;

namespace Client.UI.Thor
{
	/// <summary>
	/// Thor training UI.
	/// 
	/// You could click to activate the next UI.
	/// 
	/// If we click the last one, we will enter the player scene.
	/// 
	/// Attentions please!
	///     1) It detects the click by Input.GetMouseButtonUp, HmdButtonUp or the handle click button.
	///     
	///     2) ThorTrainingUI OnEnable() will start animation. To control when to do it, we add a _isStarted variable.
	/// </summary>
	public class ThorTrainingUI:MonoBehaviour
	{
		public static ThorTrainingUI Instance { get; private set;}
		public static bool EnableClickDetect = true;

	    /// <summary>
	    /// The current step.
	    /// </summary>
	    private int _currentStep = 0;

		/// <summary>
		/// Is this started.
		/// 
		/// While Awake is calling, OnEnable could trigger.
		/// It causes a assertion. We need a flag to avoid it.
		/// </summary>
		private bool _isStarted = false;

        void Awake()
		{
			Instance = this;
	    }

		void OnDestroy()
		{
			Instance = null;
		}

        void Update()
        {
            if(!EnableClickDetect)
            {
                return;
            }

            bool isClicked = Input.GetMouseButtonUp(0) || InputManager.HmdButtonUp || (null != HandleInputAdapter.Instance && HandleInputAdapter.Instance.ClickButtonUp);
            if(isClicked && _currentStep < transform.childCount)
            {
                if (_currentStep < transform.childCount - 1)
                {
                    ShowNext();
                }
                else
                {
                    CloseSelf();
                }
            }
        }

		void OnEnable()
		{
			if(_isStarted)
			{
				_OnShow();
			}
		}

	    /// <summary>
	    /// Start this instance.
	    /// 
	    /// It is invoke when be set active.
	    /// </summary>
	    void Start()
        {
			_OnShow();
	        _isStarted = true;
	    }

	    /// <summary>
	    /// Closes the self.
	    /// 
	    /// Animate and go to the player scene.
	    /// </summary>
	    public void CloseSelf()
        {
            ApplicationModel.HasShowTraining = true;
            // If we enter the Preview mode, we have known that how to use the product, 
            // We do not need this WarningUI
            ApplicationModel.HasClickWarningUI = true;
            if(!ApplicationModel.isLauncher)
            {
                try
                {
                    if (ApplicationModel.VideoData.IsStream)
                        UnityAndroidBridge.GetVideoStreamUrl(ApplicationModel.VideoData.VideoID);
                    else
                        ApplicationModel.LoadSceneByCinemaMode(false);
                }
                catch(Exception)
                {
                    ApplicationModel.isLauncher = false;
                    _DoFadeOutAnim();
                }
            }
            else
            {
                
                ApplicationModel.isLauncher = false;
                _DoFadeOutAnim();
            }
        }

        private void _DoFadeOutAnim()
        {
            GameObject left = GameObject.Find("leftSphere");
            Material mat_left = null;
            if (left != null)
            {
                mat_left = left.GetComponent<MeshRenderer>().material;
            }
            
            GameObject right = GameObject.Find("rightSphere");
            Material mat_right = null;
            if (right != null)
            {
                mat_right = right.GetComponent<MeshRenderer>().material;
            }
            
            if (null != mat_left  && null != mat_right)
            {
                FadeAnim fadeLeft = new MaterialFadeAnim(FadeType.FadeIn, 0, 0.5f, mat_left, null, 0.3f, 1f);
                FadeAnim fadeRight = new MaterialFadeAnim(FadeType.FadeIn, 0, 0.5f, mat_right, null, 0.3f, 1f);
                FadeUtil.addFadeAnim(fadeLeft);
                FadeUtil.addFadeAnim(fadeRight);
            }

            FadeAnim fade2 = new CanvasFadeAnim(FadeType.FadeIn, 0.5f, 1f, StatusBarUI.Instance.gameObject, null, 0f, 1f);
            FadeUtil.addFadeAnim(fade2);

            ApplicationModel.HasClickWarningUI = true;
            SceneUtil.Show(SceneUtil.UIType.Desktop, true, null);
        }

	    /// <summary>
	    /// Shows the next.
	    /// 
	    /// Animate for the current one and next one.
	    /// </summary>
	    public void ShowNext()
        {
            if (FadeUtil.isFading)
                return;
            
            if(_currentStep >= transform.childCount - 1)
                return;
            
            GameObject go1 = transform.GetChild(_currentStep).gameObject;
            GameObject go2 = transform.GetChild(_currentStep + 1).gameObject;

            FadeAnim fade1 = new CanvasFadeAnim(FadeType.FadeOut, 0, 0.5f, go1, null, 0f, 1f);
            FadeAnim fade2 = new CanvasFadeAnim(FadeType.FadeIn, 0.5f, 1f, go2, null, 0f, 1f);
            FadeUtil.addFadeAnim(fade1);
            FadeUtil.addFadeAnim(fade2);

            FadeUtil.startFade(() => 
	        {
                _currentStep ++;
            });
        }

		/// <summary>
		/// Shows the current one.
		/// 
		/// We call this method at the time when Start() and OnEnable().
		/// 
		/// </summary>
		private void _OnShow()
        {
			GameObject go1 = transform.GetChild(_currentStep).gameObject;
			go1.SetActive(true);
	    }
    }
}
