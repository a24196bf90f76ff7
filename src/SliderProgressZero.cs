/*
 * Hides the slider's "Fill Area" child while the Slider value is exactly 0 and shows it otherwise,
 * checking every frame. InitCtrl caches the Slider on this object and finds the fill by name among
 * its direct children, retrying each frame until both are found.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 解决slider进度条从0开始显示有问题
/// </summary>
public class SliderProgressZero : MonoBehaviour
{
    private GameObject fill;
    private Slider slider;
    // Use this for initialization
    void Awake()
    {
        InitCtrl();
    }
    // Use this for initialization
    void Start()
    {
        InitCtrl();
    }

    // Update is called once per frame
    void Update()
    {
        InitCtrl();
        if (fill == null)
        {
            return;
        }
        if (slider.value == 0)
        {
            fill.SetActive(false);
        }
        else
        {
            fill.SetActive(true);
        }
    }

    void InitCtrl()
    {
        if (slider == null)
        {
            slider = GetComponent<Slider>();
        }
        if (slider && fill == null)
        {
            for (int i = 0; i < slider.transform.childCount; i++)
            {
                Transform child = slider.transform.GetChild(i);
                // The loop does not stop at a match, so if several direct children share this
                // name, the last one is kept.
                if (child.name == "Fill Area")
                {
                    fill = child.gameObject;
                }
            }
        }
    }
}
