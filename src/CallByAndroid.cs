/*
 * Owns the single scene-persistent component that connects the Java UnityCallback setters to the
 * C# proxy classes. The Instance getter creates it on first use and registers twelve proxies;
 * OnDestroy passes null to those same twelve setters, and SetCallback registers one more proxy by
 * setter name. showToast and openTarget only enqueue messages carrying their argument as the key.
 */
using UnityEngine;
using Client.ByAndroid.Message;
using Client.Util;
using Client.ByAndroid.CallBack;

public class CallByAndroid : MonoBehaviour
{
	private static CallByAndroid _instance;

	/// <summary>
	/// The instance.
	/// </summary>
	/// <value>The instance.</value>
	public static CallByAndroid Instance
	{
		get
		{
			// A component already in the scene is reused first; Unity object APIs such as
			// FindObjectOfType work only on the main thread, so Instance must be read from there.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(CallByAndroid)) as CallByAndroid;
				
				//Tell unity not to destroy this object when loading a new scene!
				if (_instance == null)
				{
					// Proxy registration runs only on this creation path; when FindObjectOfType
					// finds an existing component, nothing is registered here.
					GameObject go = new GameObject("CallbackGameObject");
					// Keeping the object through scene loads means a scene change does not run
					// OnDestroy, which would unregister every callback.
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<CallByAndroid>();
					LogUtil.LogWithPrefix("Begin Create CallByAndroid!", "UnityLog: ");
						// Each setter name must match a Java static method, and OnDestroy clears
						// the same names with null, so a new callback belongs in both lists.
						AndroidJavaClass jc = new AndroidJavaClass("com.mi.dlabs.vr.bridgeforunity.callback.UnityCallback");
						jc.CallStatic("setImageLoadCallback", new ImageLoadCallback());
						jc.CallStatic("setContentCallback", new ContentLoadCallback());
						jc.CallStatic("setDownloadListCallback", new DownloadCallback());
						jc.CallStatic("setStreamUrlLoadCallback", new StreamUrlLoadCallback());
						jc.CallStatic("setLocaVideolLoadCallback", new LocalVideoLoadCallback());
						jc.CallStatic("setLocaVideolScanCallback", new LocalVideoScanCallback());
						jc.CallStatic("setNetworkChangeCallback", new NetworkChangeCallback());
						jc.CallStatic("setSetBrightnessCallback", new BrightnessCallback());
						jc.CallStatic("setThorLauncherContentLoadCallback", new ThorLauncherContentLoadCallback());
						jc.CallStatic("setAppSdkLoginCallback", new AppSdkLoginCallback());
						jc.CallStatic("setAppPurchaseOrderCallback", new AppPurchaseOrderCallback());
						jc.CallStatic("setAppPurchaseQueryCallback", new AppPurchaseQueryCallback());
						LogUtil.LogWithPrefix("Create CallByAndroid Finished!", "UnityLog: ");
				}
			}
			return _instance;
		}
	}
    
    public void SetCallback(string funcName, AndroidJavaProxy proxy)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.mi.dlabs.vr.bridgeforunity.callback.UnityCallback");
        jc.CallStatic(funcName, proxy);
        // The Java class reference is released right after the single call.
        jc.Dispose();
    }
	
	void OnDestroy()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.mi.dlabs.vr.bridgeforunity.callback.UnityCallback");
		jc.CallStatic("setImageLoadCallback", null);
		jc.CallStatic("setContentCallback", null);
		jc.CallStatic("setDownloadListCallback", null);
		jc.CallStatic("setStreamUrlLoadCallback", null);
		jc.CallStatic("setLocaVideolLoadCallback", null);
		jc.CallStatic("setLocaVideolScanCallback", null);
		jc.CallStatic("setNetworkChangeCallback", null);
		jc.CallStatic("setSetBrightnessCallback", null);
        jc.CallStatic("setThorLauncherContentLoadCallback", null);
        jc.CallStatic("setAppSdkLoginCallback", null);
        jc.CallStatic("setAppPurchaseOrderCallback", null);
        jc.CallStatic("setAppPurchaseQueryCallback", null);
		LogUtil.LogWithPrefix("CallByAndroid OnDestroy!", "UnityLog: ");
	}
	
	public void showToast(string msg)
	{
		MessageQueue.Enqueue(new BaseMessage("showToast", msg, null, string.Empty));
	}
	
	public void openTarget(string name){
		MessageQueue.Enqueue(new BaseMessage("openTarget", name, null, string.Empty));
	}
}
