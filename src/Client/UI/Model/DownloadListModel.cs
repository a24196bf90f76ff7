/*
 * Holds download requests reported by the Android side as JSON in two source lists, video and app,
 * which _SetData and OnSynchronizeDownloadingInfo replace, OnReceiveDownloadRequest appends to and
 * onDownloadStatusChanged updates. Each of those, given non-empty input, ends by calling
 * updateDownloadStates, which rebuilds the derived downloaded and downloading lists from scratch
 * and raises their change events, so counts, enumerators and lookups reflect only the last
 * rebuild. Pause and Resume edit a request's status in place, forward it to UnityAndroidBridge and
 * raise OnDownloadingDataUpdated without a rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using Client.ByAndroid.Bridge;
using Client.ByAndroid.Data;
using Client.Util;
using UnityEngine;
using Newtonsoft.Json;
using TalriRix.Data;

namespace Client.UI.Model
{
    public class DownloadListModel
    {
        /// <summary>
        /// Shared instance created on first use of the type.
        /// </summary>
        public static DownloadListModel Instance = new DownloadListModel();

        public System.Action OnDataChanged;
        /// <summary>
        /// The two Changed events fire at the end of every updateDownloadStates, downloaded first;
        /// OnDownloadingDataUpdated fires only from Pause and Resume.
        /// </summary>
        public event System.Action OnDownloadingDataChanged;
        public event System.Action OnDownloadedDataChanged;
        public event System.Action OnDownloadingDataUpdated;

        private AndroidJavaObject _rawDownloadingList = new AndroidJavaObject("java.util.ArrayList");

        private List<DownloadRequest> _downloadedRequestList = new List<DownloadRequest>();
        private List<DownloadRequest> _downloadingRequestList = new List<DownloadRequest>();

        //过渡用
        private List<DownloadRequestJson> _downloadVideoJsons = new List<DownloadRequestJson>();
        private List<DownloadRequestJson> _downloadAppJsons = new List<DownloadRequestJson>();

        /// <summary>
        /// Derived lists rebuilt by updateDownloadStates; they hold the same objects as the source
        /// lists, so a status set through either is seen by both.
        /// </summary>
        private List<DownloadRequestJson> _downloadingJsons = new List<DownloadRequestJson>();
        private List<DownloadRequestJson> _downloadedJsons = new List<DownloadRequestJson>();

        /// <summary>
        /// Replaces the video list wholesale; an empty string leaves it untouched and skips the
        /// rebuild.
        /// </summary>
        public void SetVideoData(string data)
        {
            LogUtil.LogWithPrefix("SetVideoData In DownloadListModel");
            _SetData(data,false);
        }
        /// <summary>
        /// Replaces the app list the same way.
        /// </summary>
        public void SetAppData(string data)
        {
            LogUtil.LogWithPrefix("SetAppData In DownloadListModel,test-appcalll");
            _SetData(data, true);
        }
        public void SynchronizeDownloadingInfo()
        {
            LogUtil.LogWithPrefix(" SynchronizeDownloadingInfo", "test-appcall");
  
            // Rebuilds first so the detail query below is made for the current downloading list;
            // with nothing downloading no query is sent.
            updateDownloadStates();

            //根据maintain的相关信息，向安卓进一步获取数据 
            if (_downloadingJsons.Count > 0)
            {
                UnityAndroidBridge.QueryDownloadDetailInfo(_downloadingJsons);
            }
        }

        /// <summary>
        /// data is a JSON array of DownloadId values; each id is looked up in the video list, then
        /// the app list, and only the first hit gets downloadStatus. Example: "[12,40]" with 12 at
        /// video index 0 and 40 unknown sets only that video's status, then the lists are rebuilt.
        /// </summary>
        public void onDownloadStatusChanged(string data, int downloadStatus)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            List<long> dataList = JsonConvert.DeserializeObject<List<long>>(data);

            LogUtil.LogWithPrefix("onDownloadStatusChanged Handled in DownloadListModel.cs downloadStatus: " + downloadStatus);

            if(data != null)
            {
                LogUtil.LogWithPrefix("onDownloadStatusChanged data is not null");

                LogUtil.LogWithPrefix("onDownloadStatusChanged data count: " + dataList.Count);

                int count = dataList.Count;

                List<long> Ids = new List<long>(count);

                for (int i = 0; i < count; i++)
                {
                    long id = dataList[i];
                    Ids.Add(id);
                }


                for (int i = 0; i < Ids.Count; i++)
                {
                    long videoId = Ids[i];
                    // Searched by DownloadId, not RemoteId.
                    int p1 = containsRequest(_downloadVideoJsons, videoId) ;
                    int p2 = containsRequest(_downloadAppJsons, videoId) ;

                    if (p1 >= 0)
                    {
                       
                        DownloadRequestJson dr = _downloadVideoJsons[p1];
                        dr.DownloadStatus = downloadStatus;

                    }
                    else if (p2 >= 0)
                    {
                        DownloadRequestJson dr = _downloadAppJsons[p2];
                        dr.DownloadStatus = downloadStatus;
                    }
                }
                updateDownloadStates();
            }
        }
        

        /// <summary>
        /// Linear search by DownloadId returning the first matching index, or -1 for a null or
        /// empty list or no match; the overload below does the same for a bare id.
        /// </summary>
        private int containsRequest(List<DownloadRequestJson> list, DownloadRequestJson drj)
        {
            LogUtil.LogWithPrefix("containsRequest,drj=" + drj, "test-down");

            if (null == list || list.Count <= 0)
            {
                LogUtil.LogWithPrefix("containsRequest,not find");
                return -1;
            }
            for (int i = 0; i < list.Count; i++)
            {
                DownloadRequestJson item = list[i];
                if (item.DownloadId == drj.DownloadId)
                {
                    LogUtil.LogWithPrefix("containsRequest,i=" + i);
                    return i;
                }
            }

            LogUtil.LogWithPrefix("containsRequest,not find");
            return -1;
        }

        private int containsRequest(List<DownloadRequestJson> list,long id)
        {
            LogUtil.LogWithPrefix("containsRequest,id=" + id, "test-down");

            if (null == list || list.Count <= 0)
            {
                LogUtil.LogWithPrefix("containsRequest,not find");
                return -1;
            }
            for (int i = 0; i < list.Count; i++)
            {
                DownloadRequestJson item = list[i];
                if (item.DownloadId == id)
                {
                    LogUtil.LogWithPrefix("containsRequest,i=" + i);
                    return i;
                }
            }

            LogUtil.LogWithPrefix("containsRequest,not find");
            return -1;
        }


        /// <summary>
        /// Adds a single JSON request. The two checks are independent, so an unknown request is
        /// added to both source lists as the same object; updateDownloadStates keeps one copy per
        /// DownloadId in each derived list.
        /// </summary>
        public void OnReceiveDownloadRequest(string item)
        {
            if (string.IsNullOrEmpty(item))
            {
                return;
            }

            LogUtil.LogErrWithPrefix("OnReceiveDownloadRequest,item=" + item, "test-appcall");
            DownloadRequestJson dr = JsonConvert.DeserializeObject<DownloadRequestJson>(item);

         
            if (containsRequest(_downloadVideoJsons,  dr) < 0)
            {
                _downloadVideoJsons.Add(dr);
               
            }
            if (containsRequest(_downloadAppJsons,  dr) < 0)
            {
                _downloadAppJsons.Add(dr);
                
            }

            updateDownloadStates();
        }

        /// <summary>
        /// Rebuilds both source lists from a full snapshot, sorting by DownloadType; items of any
        /// other type are dropped. Both lists are cleared before the loop, so a payload of "[]"
        /// empties them and then the derived lists.
        /// </summary>
        public void OnSynchronizeDownloadingInfo(string jsonData)
        {
            if (string.IsNullOrEmpty(jsonData))
            {
                return;
            }
            List<DownloadRequestJson> drJsons = JsonConvert.DeserializeObject<List<DownloadRequestJson>>(jsonData);
            int count = drJsons.Count;
            LogUtil.LogWithPrefix("OnSynchronizeDownloadingInfo Count: " + count, "test-appcall");
            
            _downloadAppJsons.Clear();
            _downloadVideoJsons.Clear();
            for (int i = 0; i < drJsons.Count; i++)
            {
                DownloadRequestJson dr = drJsons[i];
                LogUtil.LogErrWithPrefix("synced progress=" +dr.DownloadProgress, "test-appcall");

                if (dr.DownloadType == (long)DownLoadItemType.App)
                {
                    _downloadAppJsons.Add(dr);
                }else if(dr.DownloadType == (long)DownLoadItemType.Video)
                {
                    _downloadVideoJsons.Add(dr);
                }
            }

            updateDownloadStates();
        }

        /// <summary>
        /// Counts of the derived lists as of the last rebuild.
        /// </summary>
        public int DownloadingItemCount
        {
            get { return _downloadingJsons.Count; }
        }
        public int DownloadedItemCount
        {
            get { return _downloadedJsons.Count; }
        }

        //forRender
        public IEnumerator<DownloadRequestJson> GetDownloadedEnumerator()
        {
            // Indexing instead of foreach means a rebuild during enumeration does not throw; later
            // steps just see the new contents and count.
            for (int i = 0; i < this._downloadedJsons.Count; i++)
            {
                yield return this._downloadedJsons[i];
            }
        }
        public IEnumerator<DownloadRequestJson> GetDownloadingEnumerator()
        {
            for (int i = 0; i < this._downloadingJsons.Count; i++)
            {
                yield return this._downloadingJsons[i];
            }
        }

        //获取下载中的视频item
        public DownloadRequestJson FindDownloadRequest(long videoID)
        {
            // Matches on RemoteId, not DownloadId, over both video and app entries; returns null
            // when none matches.
            return _downloadingJsons.Find(dr =>dr.RemoteId == videoID);
        }

        public bool IsInDownloadingList(long videoID,out float downloadProgress)
        {
            // Progress stays 0 whenever the id is not in the downloading list.
            downloadProgress = 0f;
            DownloadRequestJson dr = _downloadingJsons.Find(d => d.RemoteId == videoID);
            if (null != dr)
            {
                downloadProgress = dr.DownloadProgress;
                LogUtil.LogWithPrefix("isInDownloadingList,downloadProgress=" + downloadProgress, "test-appcall");
               
                return true;
            }
          
            return false;
        }

        [System.Obsolete("逻辑有问题,在已下载列表未必真的已经下载等待安装,不要使用")]
        public bool IsInDownloadList(long videoID, out float downloadProgress)
        {
            downloadProgress = 0f;
            DownloadRequestJson dr = _downloadedJsons.Find(d => d.RemoteId == videoID);
            if (null != dr)
            {
                downloadProgress = dr.DownloadProgress;
                LogUtil.LogWithPrefix("isInDownloadingList", "test-down");
                return true;
            }
            return false;
        }
        public void Pause(DownloadRequestJson downloadRequest)
        {
            if (null != downloadRequest)
            {
                // The status changes locally before the bridge call; since it is not Success the
                // item stays in the downloading list, and no rebuild runs, only
                // OnDownloadingDataUpdated. A null request does nothing.
                downloadRequest.DownloadStatus = (long)DownloadStatus.Paused;

                UnityAndroidBridge.Pause(downloadRequest.DownloadId);

                if (null != OnDownloadingDataUpdated)
                {
                    OnDownloadingDataUpdated();
                }
            }
        }
        public void Resume(DownloadRequestJson downloadRequest)
        {
            if (null != downloadRequest)
            {
              
                // Same order as Pause, with Resumed as the local status.
                downloadRequest.DownloadStatus = (long)DownloadStatus.Resumed;

                UnityAndroidBridge.Resume(downloadRequest.DownloadId);

                if (null != OnDownloadingDataUpdated)
                {
                    OnDownloadingDataUpdated();
                }
            }
        }

        /// <summary>
        /// The percent is weighted by bytes, not averaged per item, and truncated: 50 of 200 plus
        /// 150 of 200 gives 20000/400 = 50. With no downloading items, or a total size of 0, it
        /// reports 100.
        /// </summary>
        public int calcTotalDownloadPercent()
        {
            long tlSize = 0;
            long dlSize = 0;

            for (int i = 0; i < _downloadingJsons.Count; i++)
            {
                DownloadRequestJson item = _downloadingJsons[i];
                tlSize += item.TotalSize;
                dlSize += item.DownloadedSize;
            }
            if (tlSize == 0)
            {
                return 100;
            }
            return (int)((dlSize * 100) / tlSize);
        }

        //内部实现 将电脑端传来的json初始化maintain的数据中 _downloadVideoJsons 
        private void _SetData(string data,bool isApp)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // The chosen list object is replaced, not merged, so items set earlier by other calls
            // are discarded.
            if (isApp)
            {
                _downloadAppJsons = JsonConvert.DeserializeObject<List<DownloadRequestJson>>(data);
                LogUtil.LogWithPrefix("_downloadAppJsons="+ _downloadAppJsons, "test-calll");
            }
            else
            {
                _downloadVideoJsons = JsonConvert.DeserializeObject<List<DownloadRequestJson>>(data);
            }
            updateDownloadStates();
        }
 
        //更新已下载与flaging中的列表
        private void updateDownloadStates()
        {
            LogUtil.LogWithPrefix("updateDownloadStates,0000", "test-appcall");
            // Returns early only when both source lists are null.
            if (null == _downloadAppJsons && null == _downloadVideoJsons)
            {
                return;
            }

     
            // Both derived lists are cleared so each call derives them from scratch rather than
            // accumulating.
            _downloadedJsons.Clear();
       
            _downloadingJsons.Clear();
           

            //两个例表都有可能存下载完成的
            LogUtil.LogWithPrefix("updateDownloadStates,1111", "test-appcall");


            // Video items are scanned before app items, so they come first in both derived lists;
            // Success goes to downloaded and every other status, including Paused and Resumed,
            // goes to downloading.
            for(int i = 0; i < _downloadVideoJsons.Count; i++)
            {
                DownloadRequestJson obj = _downloadVideoJsons[i];
               
                //避免重复添加
                if (obj.DownloadStatus == (long)DownloadStatus.Success)
                {
                    LogUtil.LogWithPrefix("updateDownloadStates,5555,video," + obj.DownloadProgress+",apk="+ obj.PackageName, "test-appcalll");

                    // Dedup by DownloadId keeps the first occurrence, e.g. a request held in both
                    // source lists appears once.
                    if (containsRequest(_downloadedJsons, obj) < 0)
                    {
                        _downloadedJsons.Add(obj);
                    }
                }
                else
                {
                    if (containsRequest(_downloadingJsons, obj) < 0)
                    {
                        _downloadingJsons.Add(obj);
                    }
                }
            }

            LogUtil.LogWithPrefix("updateDownloadStates,2222", "test-appcall");
        

            // App items follow with the same split, and those whose DownloadId already came from
            // the video list are skipped.
            for (int i = 0; i < _downloadAppJsons.Count; i++)
            {
                LogUtil.LogWithPrefix("updateDownloadStates,3333", "test-appcall");

                DownloadRequestJson obj = _downloadAppJsons[i];
                LogUtil.LogWithPrefix("updateDownloadStates,4444,drj=" , "test-appcall");

                if (obj.DownloadStatus == (long)DownloadStatus.Success)
                {
                    LogUtil.LogWithPrefix("updateDownloadStates,5555,app," + obj.DownloadProgress + ",apk=" + obj.PackageName, "test-appcalll");
                  
                    if (containsRequest(_downloadedJsons, obj) < 0)
                    {
                        _downloadedJsons.Add(obj);
                    }
                }
                else
                {

                    LogUtil.LogWithPrefix("updateDownloadStates,6666", "test-appcall");
                    if (containsRequest(_downloadingJsons, obj) < 0)
                    {
                        _downloadingJsons.Add(obj);
                    }
                }
            }
            LogUtil.LogWithPrefix("updateDownloadStates,7777", "test-appcall");
            //触发事件
            if (null != OnDownloadedDataChanged)
            {
                // Both events fire on every rebuild, even when nothing changed.
                OnDownloadedDataChanged();
            }
            LogUtil.LogWithPrefix("updateDownloadStates,8888", "test-appcall");
            if (null != OnDownloadingDataChanged)
            {
                OnDownloadingDataChanged();
            }

            LogUtil.LogWithPrefix("updateDownloadStates,_downloadedJsons=" + _downloadedJsons.Count + 
                ",downloadingJsons=" + _downloadingJsons.Count, "test-appcall");
        }
    }
}
