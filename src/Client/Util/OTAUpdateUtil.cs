/*
 * Polls an Android bridge OTA status from a persistent singleton component, treating 0–100 as an
 * update in progress and 101 or above as finished. When either state first appears, it loads a
 * scene, sets a static flag and notifies the registered listeners once. Awake seeds both flags
 * from the current status so that states already reached are not announced again. Once completion
 * is flagged and the launcher scene is active, the object destroys itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
namespace Client.Util
{
	public class OTAUpdateUtil : MonoBehaviour
	{
		public interface OTAUpdateListener
		{
			void onBegin(bool updateBegins);
			void onCompleted(bool updateCompleted);
		}

		private Counter checkUpdateCompletedCounter;
		private Counter checkUpdateBeginCounter;

		private List<OTAUpdateListener> listeners;

		private static OTAUpdateUtil _Instance;
		/// <summary>
		/// Lazily creates a new GameObject that carries the component; Awake then assigns _Instance
		/// again.
		/// </summary>
		public static OTAUpdateUtil Instance
		{
			get
			{
				if (null != _Instance) {
					return _Instance;
				}
				var gameObject = new GameObject ("OTAUpdateUtilObj");
				_Instance = gameObject.AddComponent<OTAUpdateUtil>();
				return _Instance;
			}
		}

		public static bool UpdateBegins { get; private set; }

		public static bool UpdateCompleted { get; private set; }

		void Awake ()
		{
			DontDestroyOnLoad(gameObject);

			checkUpdateCompletedCounter = new Counter(2f);
			checkUpdateBeginCounter = new Counter(2f);

			listeners = new List<OTAUpdateListener>();

			int otaStatus = getOTAStatus ();
			// A status of 100 sets only UpdateBegins, 101 sets only UpdateCompleted, and a
			// negative status sets neither, so both polls keep running.
			if (otaStatus >= 101) {
				UpdateCompleted = true;
			}
			if (otaStatus >= 0 && otaStatus <= 100) {
				UpdateBegins = true;
			}

			_Instance = this;
		}

        void Update ()
        {
			if (checkUpdateBeginCounter != null && !UpdateBegins) {
				// The status is checked only when Increase returns true, and the counter is reset
				// after each check whether or not the status matched.
				if (checkUpdateBeginCounter.Increase (Time.deltaTime)) {
					if (getOTAStatus () >= 0 && getOTAStatus () <= 100) {
						ApplicationModel.LoadOTAUpdateScene ();
						UpdateBegins = true;
						foreach (var listener in listeners) {
							listener.onBegin (true);
						}
					} 
					checkUpdateBeginCounter.Reset ();
				}
			}


			if (checkUpdateCompletedCounter != null && !UpdateCompleted) {
				if (checkUpdateCompletedCounter.Increase (Time.deltaTime)) {
					if (getOTAStatus () >= 101) {
						
						ApplicationModel.LoadSceneByCinemaMode (true);
						UpdateCompleted = true;
						foreach (var listener in listeners) {
							listener.onCompleted (true);
						}
					}
					checkUpdateCompletedCounter.Reset ();
				}
			}

			if (UpdateCompleted && SceneUtil.IsLauncher) {
				// OnDestroy is called directly to drop the listeners; when Unity calls it again,
				// the null check makes that call do nothing.
				OnDestroy ();
				Destroy (gameObject);
			}
        }

		void OnDestroy() {
			if (null != listeners) {
				listeners.Clear ();
				listeners = null;
			}
		}


		/// <summary>
		/// Listeners hear only transitions seen in Update, not states already set during Awake.
		/// </summary>
		public void addListener(OTAUpdateListener listener) {
			listeners.Add (listener);
		}

		public void removeListener(OTAUpdateListener listener) {
			listeners.Remove (listener);
		}

		public static int getOTAStatus() {
			return UnityAndroidBridge.getOTAStatus ();
		}


    }
}
