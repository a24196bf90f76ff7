/*
 * Exposes a single static MiVRSDKAdapter, created once, as the SDKAdapterInterface that callers
 * use.
 */
using UnityEngine;

namespace Client.SDK
{
	public class SDKAdapter  {
	    private static SDKAdapterInterface _instance = new MiVRSDKAdapter();
        public static SDKAdapterInterface Instance
        {
		get {
			return _instance;
		}
	}
   }
}
