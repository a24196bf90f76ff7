/*
 * Shows the current month and day on this Text, set in Start and rewritten whenever the counter's
 * interval passes.
 */
using Client.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DateStatus : MonoBehaviour
{
    private Text txtDate;
    private Counter updateCounter = new Counter(1f);
    // Use this for initialization
    void Awake()
    {
        txtDate = this.gameObject.GetComponent<Text>();
    }

    void Start()
    {
        DateTime time = DateTime.Now;
        // The format gives a two-digit month and a two-digit day separated by a slash.
        txtDate.text = string.Format("{0:MM/dd}", time);
    }

    // Update is called once per frame
    void Update()
    {
        if (updateCounter.Increase(Time.deltaTime))
        {
            DateTime time = DateTime.Now;
            txtDate.text = string.Format("{0:MM/dd}", time);
            updateCounter.Reset();
        }
    }
}
