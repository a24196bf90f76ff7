/*
 * Shows the current weekday as a Chinese name on this object's Text. It is set in Start and
 * refreshed every second, so it changes soon after midnight.
 */
using Client.Util;
using System;
using UnityEngine;
using UnityEngine.UI;
public class WeekStatus : MonoBehaviour {
    private Text txtWeek;

    private Counter updateCounter = new Counter(1);

    void Awake() {
        txtWeek = gameObject.GetComponent<Text>();
    }

    void Start() {
        DateTime currentDayTime = System.DateTime.Now;
        txtWeek.text = weekToString(currentDayTime.DayOfWeek);
    }

    /// <summary>
    /// Maps each DayOfWeek to its Chinese weekday name; any value outside the seven named days
    /// yields an empty string and leaves the Text blank.
    /// </summary>
    private string weekToString(DayOfWeek day) {
        switch (day) {
            case DayOfWeek.Monday:
                return "星期一";
            case DayOfWeek.Tuesday:
                return "星期二";
            case DayOfWeek.Wednesday:
                return "星期三";
            case DayOfWeek.Thursday:
                return "星期四";
            case DayOfWeek.Friday:
                return "星期五";
            case DayOfWeek.Saturday:
                return "星期六";
            case DayOfWeek.Sunday:
                return "星期日";
            default:
                return string.Empty;
        }
    }

    void Update() {
        if (updateCounter.Increase(Time.deltaTime)) {
            DateTime currentDayTime = System.DateTime.Now;
            txtWeek.text = weekToString(currentDayTime.DayOfWeek);
            // Reset comes only after the refresh, so the next check is one full second later.
            updateCounter.Reset();
        }
    }
}
