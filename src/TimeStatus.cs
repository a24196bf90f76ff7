/*
 * Shows the local time as 24-hour HH:mm text on this object's Text, writing it once in Start and
 * again each time the one-second Counter fills in Update.
 */
using Client.Util;
using System;
using UnityEngine;
using UnityEngine.UI;
public class TimeStatus : MonoBehaviour {
    private Text txtTime;

    private Counter updateCounter = new Counter(1);

    void Awake() {
        txtTime = gameObject.GetComponent<Text>();
    }

    void Start() {
        DateTime currentTime = System.DateTime.Now;
        txtTime.text = string.Format("{0:HH:mm}", currentTime);
    }

    void Update() {
        if (updateCounter.Increase(Time.deltaTime)) {
            DateTime currentTime = System.DateTime.Now;
            txtTime.text = string.Format("{0:HH:mm}", currentTime);
            updateCounter.Reset();
        }
    }
}
