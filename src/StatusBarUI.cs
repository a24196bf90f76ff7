/*
 * Exposes the most recently awakened StatusBarUI through its static Instance property; the class
 * holds no other state.
 */
using Client.ByAndroid.Bridge;
using Client.Controller;
using Client.SDK;
using Client.UI.Data;
using Client.UI.Model;
using Client.Util;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Client;


public class StatusBarUI : MonoBehaviour
{
    public static StatusBarUI Instance { get; private set; }

    #region Mono

    private void Awake()
    {
        Instance = this;
    }

    #endregion
}
