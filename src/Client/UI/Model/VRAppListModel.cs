/*
 * Keeps the launcher's app grid: a list whose first two entries are fixed tiles for the app centre
 * and the video centre, followed by installed apps received from the Android side. SetData
 * rebuilds the whole list, while OnAppInfoAdd and OnAppDeleted change one app; each raises
 * OnDataChanged so the view can redraw. A tap goes through OnClickAppIcon. The two fixed tiles
 * open the matching centre, activating and caching its UI the first time. Any other tile fades the
 * scene out and then starts that app's package. Icon paths are looked up in ApplicationModel first
 * and then asked of Android.
 */
using System;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
using Client.Controller;
using Client.UI.Data;
using Client.Util;
using Client.UI.Thor;
using UnityEngine;

namespace Client.UI.Model
{
    public class VRAppListModel
    {
        private static VRAppListModel _instance;
        private VideoListModel _data = new LocalVideoListModel();

        public event Action OnDataChanged;

        /// <summary>
        /// Index 0 and 1 always hold the fixed centre tiles from _InitAppList, and real apps start
        /// at index 2, which is why launching ignores indexes below 2.
        /// </summary>
        private List<LocalInstalledAppInfo> _appList = new List<LocalInstalledAppInfo>();

        /// <summary>
        /// Maps a package name to an icon path that already carries the SpriteManager prefix; a
        /// second call for the same package overwrites the first.
        /// </summary>
        private Dictionary<string, string> _packageList = new Dictionary<string, string>();

        /// <summary>
        /// Sixteen grid slots in four columns at x -0.09, -0.03, 0.03 and 0.09 and four rows
        /// stepping down by 0.047 from y -0.043. Slot i sits in column i % 4 and row i / 4, so slot
        /// 5 is at (-0.03, -0.09). A zero size means only the position is carried.
        /// </summary>
        Bounds[] _preDefinedBounds = new Bounds[]
                                     {
                                             new Bounds(new Vector3(-0.09f, -0.043f), Vector3.zero),
                                             new Bounds(new Vector3(-0.03f, -0.043f), Vector3.zero),
                                             new Bounds(new Vector3(0.03f, -0.043f), Vector3.zero),
                                             new Bounds(new Vector3(0.09f, -0.043f), Vector3.zero),
                                             new Bounds(new Vector3(-0.09f, -0.09f), Vector3.zero),
                                             new Bounds(new Vector3(-0.03f, -0.09f), Vector3.zero),
                                             new Bounds(new Vector3(0.03f, -0.09f), Vector3.zero),
                                             new Bounds(new Vector3(0.09f, -0.09f), Vector3.zero),
                                             new Bounds(new Vector3(-0.09f, -0.137f), Vector3.zero),
                                             new Bounds(new Vector3(-0.03f, -0.137f), Vector3.zero),
                                             new Bounds(new Vector3(0.03f, -0.137f), Vector3.zero),
                                             new Bounds(new Vector3(0.09f, -0.137f), Vector3.zero),
                                             new Bounds(new Vector3(-0.09f, -0.184f), Vector3.zero),
                                             new Bounds(new Vector3(-0.03f, -0.184f), Vector3.zero),
                                             new Bounds(new Vector3(0.03f, -0.184f), Vector3.zero),
                                             new Bounds(new Vector3(0.09f, -0.184f), Vector3.zero)
                                     };

        public IEnumerator<Bounds> GetBoundsEnumerator(int page)
        {
            for (int i = 0; i < _preDefinedBounds.Length; i++)
            {
                yield return _preDefinedBounds[i];
            }
        }

        public IEnumerator<LocalInstalledAppInfo> GetContentEnumerator()
        {
            for (int i = 0; i < _appList.Count; i++)
            {
                yield return _appList[i];
            }
        }

        private VRAppListModel()
        {
            _InitAppList();
        }

        /// <summary>
        /// An index past the end of the list does nothing rather than throwing.
        /// </summary>
        public void LauncherApp(int index)
        {
            LogUtil.LogWithPrefix("LauncherApp index:" + index);
            //如果是应用和视频选项,返回
            if (index < 2)
            {
                return;
            }

            if (index < _appList.Count)
            {
                UnityAndroidBridge.StartApp(_appList[index].PackageName);
            }
        }

        public void SetPackageIcon(string packageName, string iconPath)
        {
            LogUtil.LogWithPrefix("packageName:" + packageName
                                  + ", iconPath:" + iconPath);
            iconPath = SpriteManager.Instance.LocalPathPrefix + iconPath;
            if (_packageList.ContainsKey(packageName))
            {
                _packageList[packageName] = iconPath;
            }
            else
            {
                _packageList.Add(packageName, iconPath);
            }
        }

        /// <summary>
        /// 遍历 ApplicationModel 中的所有应用，
        /// 匹配传入的 packageName, 返回相对应的图片地址；
        /// 未找到时通过 UnityAndroidBridge 查询。
        /// </summary>
        /// <param name="packageName">Package name.</param>
        public string GetIconPath(string packageName)
        {
            // The first entry whose package name matches wins. Equals is called on packageName, so
            // packageName must not be null while ApplicationModel.AppList is set.
            if (ApplicationModel.AppList != null)
            {
                for (int i = 0; i < ApplicationModel.AppList.Length; i++)
                {
                    if (packageName.Equals(ApplicationModel.AppList[i].AppPackageName))
                    {
                        return ApplicationModel.AppList[i].Icon;
                    }
                }
            }
            // Only reached when no entry matched; a null or empty answer from Android becomes an
            // empty string, so callers never get null.
            string imgUrl = UnityAndroidBridge.getSummryInfoByPackageName(packageName);
            if (string.IsNullOrEmpty(imgUrl))
            {
                return String.Empty;
            }
            return imgUrl;
        }

        /// <summary>
        /// Counts rows of five over the whole list, fixed tiles included, using integer division: 2
        /// entries give 1/5+1 = 1 row, 6 give 5/5+1 = 2, and 7 give 6/5+1 = 2.
        /// </summary>
        public int GetAppRowCount()
        {
            return (_appList.Count - 1) / 5 + 1;
        }

        public void OnClickAppIcon(int index)
        {
            // Index 0 opens the app centre and index 1 the video centre; each records a click
            // count with the Android side before showing its scene.
            if (index < 2)
            {
                if (index % 2 == 0)
                {
                    initAppCenterIfNeeded();
                    UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_APP_STORE_CLICKED);
                    SceneUtil.Show(SceneUtil.UIType.AppLauncher, true);
                }
                else
                {
                    initVideoCenterIfNeeded();
                    UnityAndroidBridge.RecordCount(Constants.CATEGORY_LAUNCHER, Constants.KEY_LAUNCHER_VIDEO_CENTER_CLICKED);
                    SceneUtil.Show(SceneUtil.UIType.VideoLauncher, true);
                }
            }
            else
            {
                // The launch waits for the fade-out to finish. The lambda captures index, and if
                // the list has shrunk below it by then, Instance.LauncherApp ignores it.
                SceneUtil.startFadeOutAll(() => { Instance.LauncherApp(index); });
            }
        }

        /// <summary>
        /// FindWithTag returns only an active object, so the root tagged AppCenter must be active
        /// and have at least one child, or these lines throw. Caching the child's ThorAppCenterUI
        /// in StaticValues is what makes later calls skip the setup.
        /// </summary>
        public static void initAppCenterIfNeeded()
        {
            //如果应用中心没有初始化过
            if (StaticValues.thorAppCenterUi == null)
            {
                GameObject thorAppCenterRoot = GameObject.FindWithTag("AppCenter");
                GameObject thorAppCenter = thorAppCenterRoot.transform.GetChild(0).gameObject;

                thorAppCenter.SetActive(true);

                ThorAppCenterUI thorAppCenterUi = thorAppCenter.GetComponent<ThorAppCenterUI>();
                StaticValues.thorAppCenterUi = thorAppCenterUi;

                VideoListModelManager.Instance.CurrentVideoListModel = null;
            }
        }

        /// <summary>
        /// Takes the same steps as initAppCenterIfNeeded, using the VideoCenter tag and
        /// ThorVideoCenterUI, and needs the same active tagged root with a child.
        /// </summary>
        public static void initVideoCenterIfNeeded()
        {
            //如果视频中心没有初始化过
            if (StaticValues.thorVideoCenterUi == null)
            {
                GameObject thorVideoCenterRoot = GameObject.FindWithTag("VideoCenter");
                GameObject thorVideoCenter = thorVideoCenterRoot.transform.GetChild(0).gameObject;

                thorVideoCenter.SetActive(true);

                ThorVideoCenterUI thorVideoCenterUi = thorVideoCenter.GetComponent<ThorVideoCenterUI>();
                StaticValues.thorVideoCenterUi = thorVideoCenterUi;
                VideoListModelManager.Instance.CurrentVideoListModel = null;
            }
        }

        /// <summary>
        /// A null object is ignored and raises no event; otherwise the app is appended after the
        /// existing entries with no duplicate check.
        /// </summary>
        public void OnAppInfoAdd(AndroidJavaObject data)
        {
            if (data != null)
            {
                LocalInstalledAppInfo appData = new LocalInstalledAppInfo(data);
                _appList.Add(appData);
                if (OnDataChanged != null)
                {
                    OnDataChanged();
                }
            }
            return;
        }

        /// <summary>
        /// Removes only the first entry with that package name. The fixed tiles have empty package
        /// names and an empty argument is rejected, so they can never be removed. OnDataChanged
        /// fires for any non-empty name, even when nothing matched.
        /// </summary>
        public void OnAppDeleted(string appPackageName)
        {
            if (!string.IsNullOrEmpty(appPackageName))
            {
                for (int i = 0; i < _appList.Count; i++)
                {
                    if (appPackageName.Equals(_appList[i].PackageName))
                    {
                        _appList.RemoveAt(i);
                        break;
                    }
                }

                if (OnDataChanged != null)
                {
                    OnDataChanged();
                }
            }
            return;
        }

        /// <summary>
        /// Reads the Java list through its size and get methods. The list is first reset to the two
        /// fixed tiles, so the result is the tiles followed by exactly the received apps. A null
        /// object leaves the current list as it is and raises no event.
        /// </summary>
        public void SetData(AndroidJavaObject data)
        {
            if (data != null)
            {
                int size = data.Call<int>("size");
                _InitAppList();
                for (int i = 0; i < size; i++)
                {
                    AndroidJavaObject temp = data.Call<AndroidJavaObject>("get", i);
                    LocalInstalledAppInfo appData = new LocalInstalledAppInfo(temp);
                    _appList.Add(appData);
                }
                if (OnDataChanged != null)
                {
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// Runs exactly one pass, adding the app centre tile at index 0 and the video centre tile
        /// at index 1, both with empty package names.
        /// </summary>
        private void _InitAppList()
        {
            _appList.Clear();
            for (int i = 0; i < 1; i++)
            {
                LocalInstalledAppInfo app = new LocalInstalledAppInfo();
                app.Name = "应用";
                app.PackageName = string.Empty;
                _appList.Add(app);

                LocalInstalledAppInfo video = new LocalInstalledAppInfo();
                video.Name = "视频";
                video.PackageName = string.Empty;
                _appList.Add(video);
            }
        }

        public static VRAppListModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VRAppListModel();
                }
                return _instance;
            }
        }
    }
}
