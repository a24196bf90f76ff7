/*
 * Turns a button into a previous or next page control over a page index from 0 to MaxPage.
 * TurnPage steps the index within those bounds, refreshes the button, then reports the type and
 * new page to OnTurnPage. SetStatus also runs every frame and disables the button component at the
 * bound its direction cannot pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnPageUI : MonoBehaviour
{
    private Button turnPageButton;
    public TurnPageType Type { get; set; }
    public int Page { get; private set; }
    public int MaxPage { get; private set; }
    public delegate void TurnPageDelegate(TurnPageType type, int page);
    public TurnPageDelegate OnTurnPage { get; set; }
    // Use this for initialization
    void Awake()
    {
        Init();
    }
    void Start()
    {
        Init();
    }
    void Update()
    {
        Init();
        SetStatus();
    }
    void Init()
    {
        if (turnPageButton == null)
        {
            turnPageButton = gameObject.GetComponent<Button>();
        }
    }
    /// <summary>
    /// 翻页
    /// </summary>
    private void TurnPage()
    {
        Debug.Log("TurnPage");
        if (Type == TurnPageType.Previous)
        {
            if (Page > 0)
            {
                Page--;
            }
        }
        else if (Type == TurnPageType.Next)
        {
            if (Page < MaxPage)
            {
                Page++;
            }
        }
        SetStatus();
        // The callback also fires when the bound kept Page unchanged.
        if (OnTurnPage != null)
        {
            OnTurnPage(Type, Page);
        }
    }
    /// <summary>
    /// 设置状态
    /// </summary>
    void SetStatus()
    {
        if (turnPageButton)
        {
            // Previous is off at page 0 and Next at MaxPage; with MaxPage 2, Next is disabled at
            // page 2 while Previous stays enabled.
            if ((Type == TurnPageType.Previous && Page == 0) || (Type == TurnPageType.Next && Page == MaxPage))
            {
                turnPageButton.enabled = false;
            }
            else
            {
                turnPageButton.enabled = true;
            }
        }
    }
}
