/*
 * Supplies a generated list of local videos to ApplicationModel from a singleton that survives
 * scene loads. StartLoadLocalVideo runs a coroutine that builds the list and hands it over in the
 * same frame, then waits a tenth of a second before finishing.
 */
using Client.UI.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.ByAndroid.Bridge;
using Client.SDK;

namespace Client.FakeData {
    public class LocalVideoFakeData : MonoBehaviour
    {
        static public LocalVideoFakeData Instance { get; private set; }

        private string[] _localpath = {
            "/storage/emulated/0/Movie/EasyMovieTexture_1.mp4",
            "/storage/emulated/0/Movie/BratelixPhone.mp4",
            "/storage/emulated/0/TALRIRIX/video/161.mp4",
            "/storage/emulated/0/TALRIRIX/video/212.mp4",
            "/storage/emulated/0/MIGLASS/video/WDLYDMM.mp4"
        };

        private void Awake(){
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        public void StartLoadLocalVideo()
        {
            StartCoroutine(_StartLoadLocalVideo());
        }

        public IEnumerator _StartLoadLocalVideo()
        {
            // load local video list
            int videoNum = 10;
            List<Video> videoList = new List<Video>();
            for (int i = 0; i < videoNum; i++)
            {
                Video video = new Video();
                video.Name = "Video" + i.ToString();
                // Durations grow by 1,000,000 ms per index: Video0 is 0 ms and Video3 is 3,000,000
                // ms (50 minutes). With ten videos the largest, 9,000,000, stays far below int
                // overflow.
                video.DurationInMillisecond = i * 1000 * 1000;
                videoList.Add(video);
            }
            ApplicationModel.SetLocalVideoList(videoList);

            yield return new WaitForSeconds(0.1f);
        }

    }

}
