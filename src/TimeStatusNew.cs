/*
 * Shows the local time as four digit images. Awake fills the first four child Images from ten
 * loaded digit sprites, and the sprites are swapped only when the HHmm string changes, checked
 * about once a second.
 */
using Client.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeStatusNew : MonoBehaviour {

    private List<Image> _TimeImgs;
    private Sprite[] _NumSprites;
    private string _CurrTime = string.Empty;

    private Counter updateCounter = new Counter(1);

    void Awake() {
        // 读取数字文件
        _NumSprites = new Sprite[10];
        String resPath = "StatusBar/";
        for (int i = 0; i < 10; ++i) {
            _NumSprites[i] = Resources.Load<Sprite>(resPath + "time_num" + i);
        }
        _TimeImgs = new List<Image>();
        // Assumes at least four children, each with an Image, in string order: hour tens, hour
        // units, minute tens, minute units.
        for (int i = 0; i < 4; ++i) {
            _TimeImgs.Add(transform.GetChild(i).GetComponent<Image>());
        }
    }

    void Start() {
        _UpdateTimeByString();
    }

    private void _UpdateTimeByString() {
        DateTime currentTime = System.DateTime.Now;
        String sTime = string.Format("{0:HHmm}", currentTime);
        if (!_CurrTime.Equals(sTime)) {
            _CurrTime = sTime;
            for (int i = 0; i < _CurrTime.Length; ++i) {
                // Each char minus '0' indexes the sprite array: 09:05 gives "0905" and sprites 0,
                // 9, 0, 5.
                int num = _CurrTime[i] - '0';
                _TimeImgs[i].sprite = _NumSprites[num];
            }
        }
    }

    void Update() {
        if (updateCounter.Increase(Time.deltaTime)) {
            _UpdateTimeByString();
            updateCounter.Reset();
        }
    }
}
