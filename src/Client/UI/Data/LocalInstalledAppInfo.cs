/*
 * Holds an installed app's name, version code and package name, either left at defaults or read
 * from an Android Java object.
 */
using UnityEngine;
using Client.Util;
using Newtonsoft.Json;

namespace Client.UI.Data
{
    public class LocalInstalledAppInfo
    {
        public string Name;
        public int VersionCode;
        public string PackageName;

        public LocalInstalledAppInfo()
        {

        }

        /// <summary>
        /// Reads three Java fields by name. If appPackageName comes back null, the
        /// PackageName.ToString() call in the log line throws.
        /// </summary>
        public LocalInstalledAppInfo(AndroidJavaObject rawAppInfo)
        {
            Name = rawAppInfo.Get<string>("appName");
            VersionCode = rawAppInfo.Get< int > ("appVersionCode");
            PackageName = rawAppInfo.Get<string>( "appPackageName");

            LogUtil.LogWithPrefix("AppName: "+ Name + " AppVersionCode: " + VersionCode.ToString() + "AppPackageName: " + PackageName.ToString(), "Player Log: "); 
        }
    }
}
