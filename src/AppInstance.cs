/*
 * Keeps this object alive across scene loads and forwards its destruction and application quit to
 * ApplicationModel.
 */
using UnityEngine;
using TalriRix.Util;

public class AppInstance : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    private void OnDestroy()
    {
        ApplicationModel.OnDestroy();
    }
    private void OnApplicationQuit()
    {
        ApplicationModel.OnApplicationQuit();
    }
}
