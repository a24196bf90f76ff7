/*
 * Shows alternative stream sources as buttons, one per entry in VideoData.StreamUrlData. Awake
 * caches each child button and its "Text" label and adds one click handler per button. On click,
 * the handler takes the number at the end of the button's name, fetches the URL at that index, and
 * if the URL is non-empty sets videoPath and reloads the scene. OnEnable labels the buttons with
 * the map's keys in enumeration order and hides unused buttons. It hides all of them when the
 * Android side reports that the rate dialog should not be shown, or when there is no stream data.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Client.Util;
using Client.ByAndroid.Bridge;
using System.Collections.Generic;
using Client.SDK;

namespace Client.UI.Disc
{
    public class VideoSourceUrlSelectPanel : MonoBehaviour
    {
        private Button[] _urlSelectButtons;
        private Text[] _btnTexts;

        private void Awake()
        {
            Transform t = transform;
            int childCount = t.childCount;

            _urlSelectButtons = new Button[childCount];
            _btnTexts = new Text[childCount];

            for (int i = 0; i < childCount; ++i)
            {
                _urlSelectButtons[i] = t.GetChild(i).GetComponent<Button>();

                // A fresh variable each iteration means every lambda captures its own button
                // rather than the last one.
                Button button = _urlSelectButtons[i];
                button.onClick.AddListener(() =>
                {
                    // The index comes from the object name, not the loop position. Names must
                    // therefore follow the map's order, or a label and its URL will not match.
                    int index = Formatter.NumPostfix(button.gameObject.name);
                    LogUtil.LogWithPrefix("VideoSourceUrlSelectPanel Btn Index:" + index);
                    if (null != ApplicationModel.VideoData && null != ApplicationModel.VideoData.StreamUrlData)
                    {
                        string url = ApplicationModel.VideoData.StreamUrlData.GetUrlByIndex(index);
                        if (!string.IsNullOrEmpty(url))
                        {
                            ApplicationModel.videoPath = url;
                            LogUtil.LogWithPrefix("VideoSourceUrlSelectPanel.videoPath: " + ApplicationModel.videoPath);
                            ApplicationModel.LoadSceneByCinemaMode(false);
                        }

                        // MovieUI is closed even when the URL is empty, but only when stream data
                        // exists.
                        if (null != MovieUI.Instance)
                        {
                            MovieUI.Instance.Show(false);
                        }
                    }

                });

                _btnTexts[i] = _urlSelectButtons[i].transform.Find("Text").GetComponent<Text>();
            }
        }

        private void OnEnable()
        {
            bool isShowRateDialog = UnityAndroidBridge.IsShowVideoRateDialog();
            LogUtil.LogWithPrefix("UnityAndroidBridge.IsShowVideoRateDialog : " + isShowRateDialog);
            if (isShowRateDialog)
            {
                if (null != ApplicationModel.VideoData && null != ApplicationModel.VideoData.StreamUrlData)
                {
                    // 清晰度显示的数量等于列表中显示的信息源数量
                    //  <1、对更改列表中的每个按钮上的文字和侦听器
                    //  2、禁用未使用的所有按钮
                    int i = 0;
                    // Keys are used in dictionary enumeration order. Example: with 5 buttons and 3
                    // entries, buttons 0–2 are labelled and shown, and 3–4 are hidden.
                    Dictionary<string, string>.Enumerator enumerator = ApplicationModel.VideoData.StreamUrlData.GetMapEnumerator();
                    while (enumerator.MoveNext())
                    {
                        //  1
                        if (i < _urlSelectButtons.Length)
                        {
                            _btnTexts[i].text = enumerator.Current.Key;
                            _urlSelectButtons[i].gameObject.SetActive(true);
                        }

                        // i keeps counting past the button count, so with more entries than
                        // buttons the hide loop below does not run and the extra entries get no
                        // button.
                        i++;
                    }

                    //  2
                    for (int k = i; k < _urlSelectButtons.Length; ++k)
                    {
                        _urlSelectButtons[k].gameObject.SetActive(false);
                    }
                }
                else   // ApplicationModel.VideoData.StreamUrlData is null
                {
                    // 禁用所有按钮 
                    for (int k = 0; k < _urlSelectButtons.Length; ++k)
                    {
                        _urlSelectButtons[k].gameObject.SetActive(false);
                    }
                }
            }
            else  // ! isShowRateDialog
            {
                // 禁用所有按钮 
                for (int k = 0; k < _urlSelectButtons.Length; ++k)
                {
                    _urlSelectButtons[k].gameObject.SetActive(false);
                }
            }
        }
    }
}
