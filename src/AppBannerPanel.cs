/*
 * Lays out this panel's child slots as a carousel at fixed local positions, shows app screenshots
 * in them, and animates rotation between positions. Reinit reads the current app detail, picks a
 * position table by screenshot count, places and activates one child per position, hides the rest
 * and records the slots in `_slotTransforms`. StartDownloadBanners and OnTextureLoaded put each
 * URL's texture into an active child, counted back from the last one. Scrolling shifts
 * `_slotOffset`, and Update eases every slot toward its new position while re-sorting draw order
 * by z. Reinit must run before scrolling, because the offset is taken modulo the slot count.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.SDK;
using Client.Util;
using System;
using Client.ByAndroid.Data;
using Client.Controller;
using UnityEngine.UI;

public class AppBannerPanel : MonoBehaviour
{
    // the x-left is more important, when the centerCount is even.
    private List<Vector3> _slotPositions7 = new List<Vector3>
    {
        new Vector3(0, 38, 30),
        new Vector3(60, 45, 90),
        new Vector3(125, 50, 180),
        new Vector3(125, 50, 250),
        new Vector3(-125, 50, 250),
        new Vector3(-125, 50, 180),
        new Vector3(-60, 45, 90),
    };
    private List<Vector3> _slotPositions5 = new List<Vector3>
    {
        new Vector3(0, 38, 30),
        new Vector3(60, 45, 90),
        new Vector3(60, 45, 180),
        new Vector3(-60, 45, 180),
        new Vector3(-60, 45, 90),
    };
    private List<Vector3> _slotPositions4 = new List<Vector3>
    {
        new Vector3(0, 38, 30),
        new Vector3(60, 45, 90),
        new Vector3(0  , 45, 180),
        new Vector3(-60, 45, 90),
    };
    private List<Vector3> _slotPositions3 = new List<Vector3>
    {
        new Vector3(0, 38, 30),
        new Vector3(60, 45, 90),
        new Vector3(-60, 45, 90),
    };

    /// <summary>
    /// Table chosen by Reinit. Update does nothing while this is null or empty, so the carousel
    /// stays still until Reinit has run.
    /// </summary>
    private List<Vector3> _baselineSlotPositions;

    const float MOVE_SECONDS = 1;
    private MoveDirection _moveDirection = MoveDirection.None;
    /// <summary>
    /// Update treats a true result from `Increase` as the end of the current move, so a move lasts
    /// at most `MOVE_SECONDS`.
    /// </summary>
    private Counter _moveCounter = new Counter(MOVE_SECONDS);
    /// <summary>
    /// Rotation step, kept in 0..count-1. Slot i moves toward `_baselineSlotPositions[(offset + i)
    /// % count]`; with 5 slots and offset 1, slot 0 heads to entry 1 and slot 4 heads to entry 0.
    /// </summary>
    private int _slotOffset = 0;
    private List<Transform> _slotTransforms = new List<Transform>();

    /// <summary>
    /// Takes the list reference straight from the app detail info, so it can be null; every reader
    /// checks for that first.
    /// </summary>
    private List<string> _bannerUrls = new List<string>();

    private void Awake()
    {
    }

    private void OnEnable()
    {
        // The input adapter may not exist yet, so the scroll handler is attached only when it is
        // present; OnDisable detaches it under the same check.
        if (null != HandleInputAdapter.Instance)
        {
            HandleInputAdapter.Instance.OnLeftRightPageScroll += _OnLeftRightScroll;
        }
        SpriteManager.Instance.OnTextureLoaded += OnTextureLoaded;
    }

    private void OnDisable()
    {
        if (null != HandleInputAdapter.Instance)
        {
            HandleInputAdapter.Instance.OnLeftRightPageScroll -= _OnLeftRightScroll;
        }

        SpriteManager.Instance.OnTextureLoaded -= OnTextureLoaded;

        // Releases assets no longer referenced, such as sprites made in _SetTexture, once the
        // panel is hidden.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public void OnTextureLoaded(string url, Texture texture)
    {
        if (null == url)
        {
            return;
        }

        if (null == _bannerUrls || _bannerUrls.Count <= 0)
        {
            return;
        }

        // Banners map to active children from the end: with 7 active children, banner 0 goes to
        // child 6 and banner 6 to child 0.
        int childcount = _GetAcitiveChildCount();

        for (int bannerIdx = 0; bannerIdx < _bannerUrls.Count; ++bannerIdx)
        {
            if (url.Equals(_bannerUrls[bannerIdx]))
            {
                int childIdx = childcount - bannerIdx - 1;
                // URLs past the number of active children give a negative index and are skipped.
                // The loop does not stop at a match, so a URL listed twice fills both of its
                // slots.
                if (childIdx < 0)
                {
                    continue;
                }
                // Child 0 of each slot holds the banner Image; child 1 is the marker that Reinit
                // toggles.
                Image image = _GetActiveChild(childIdx).GetChild(0).GetComponent<Image>();
                _SetTexture(texture, image);
                LogUtil.LogWithPrefix("setTexture:bannerIdx=" + bannerIdx + ",childIdx=" + childIdx + ",url=" + url);
            }
        }
    }

    private int _GetAcitiveChildCount()
    {
        int count = transform.childCount;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                --count;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the pos-th active child (zero-based) in current sibling order, or null if there are
    /// fewer. Sibling order is rewritten by _UpdateBannerHierarchy, so the slot a position names
    /// changes as the carousel turns.
    /// </summary>
    private Transform _GetActiveChild(int pos)
    {
        int count = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                ++count;
            }

            if (pos == (count - 1))
            {
                return t;
            }
        }

        return null;
    }

    private void _SetTexture(Texture texture, Image image)
    {
        if (null != texture)
        {
            Texture2D texture2D = texture as Texture2D;
            // Builds a sprite over the whole texture with a centred pivot.
            image.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
        }
    }

    public void StartDownloadBanners()
    {
        if (null == _bannerUrls || _bannerUrls.Count <= 0)
        {
            return;
        }

        int childcount = _GetAcitiveChildCount();

        for (int i = 0; i < childcount; ++i)
        {
            // Wraps around when there are more active children than URLs: with 2 URLs and 3 slots,
            // i = 2 reuses URL 0.
            string screenshortUrl = _bannerUrls[i % _bannerUrls.Count];
            if (string.IsNullOrEmpty(screenshortUrl))
            {
                continue;
            }

            // Uses only textures the sprite manager already holds. Slots with no cached texture
            // keep their current sprite until OnTextureLoaded reports that URL.
            var texture = SpriteManager.Instance.GetTexture(screenshortUrl);
            if (null != texture)
            {
                Image image = _GetActiveChild(childcount - 1 - i).GetChild(0).GetComponent<Image>();
                _SetTexture(texture, image);
            }
        }
    }

    private void Update()
    {
        if (null == _baselineSlotPositions || _baselineSlotPositions.Count <= 0)
        {
            return;
        }

        if (MoveDirection.None != _moveDirection)
        {
            int slotCount = _slotTransforms.Count;

            if (_moveCounter.Increase(Time.deltaTime))
            {
                _moveDirection = MoveDirection.None;
                _moveCounter.Reset();
            }
            else
            {
                // Each frame lerps from the slot's current position, not its start position, by a
                // growing fraction, so motion slows as it nears the target.
                float percent = _moveCounter.GetPercentage();
                bool bOk = false;
                for (int i = 0; i < slotCount; i++)
                {
                    int index = (_slotOffset + i + slotCount) % slotCount;
                    var aimPos = _baselineSlotPositions[index];
                    var currentPos = _slotTransforms[i].localPosition;
                    // The move ends once any single slot is within 0.1 of its target, even if the
                    // counter has not finished.
                    if (Vector3.Distance(currentPos, aimPos) < 0.1f)
                    {
                        bOk = true;
                    }

                    _slotTransforms[i].localPosition = Vector3.Lerp(currentPos, aimPos, percent);
                }

                // Draw order is re-sorted every frame because z changes during the move.
                _UpdateBannerHierarchy();

                if (bOk)
                {
                    _moveDirection = MoveDirection.None;
                    _moveCounter.Reset();
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 轮流图，向右（Right）
    /// </summary>
    public void Next()
    {
        _OnLeftRightScroll(false);
    }

    /// <summary>
    /// 轮流图，向左(Left)
    /// </summary>
    public void Previous()
    {
        _OnLeftRightScroll(true);
    }

    /// <summary>
    /// Update only checks this against None; Left and Right have the same effect.
    /// </summary>
    public enum MoveDirection
    {
        None,
        Left,
        Right
    }

    private void _OnLeftRightScroll(bool isLeft)
    {
        // Left subtracts one: with 5 slots and offset 0, the new offset is (0 - 1 + 5) % 5 = 4.
        int offset = isLeft ? -1 : 1;
        int slotCount = _slotTransforms.Count;
        _slotOffset = (_slotOffset + offset + slotCount) % slotCount;
        // Restarts timing, so a scroll during a move starts a fresh move from where the slots are
        // now.
        _moveCounter.Reset();
        _moveDirection = isLeft ? MoveDirection.Left : MoveDirection.Right;

        _UpdateBannerHierarchy();
    }

    private void _UpdateBannerHierarchy()
    {
        var array = _slotTransforms.ToArray();
        // Sorts ascending by z, then reverses so the largest z gets sibling index 0 and is drawn
        // first (behind). The front slot at z = 30 ends up last and is drawn on top.
        Array.Sort(array, (t1, t2) => t1.localPosition.z.CompareTo(t2.localPosition.z));
        Array.Reverse(array);
        for (int i = 0; i < array.Length; ++i)
        {
            array[i].SetSiblingIndex(i);
        }
    }

    private bool _isSale;
    public Sprite DefaultBannerSprite;
    public void Reinit()
    {
        AppDetailInfo appDetailInfo = AppDetailUI.CurrentAppDetailInfo;
        List<string> screenshots = appDetailInfo.ScreenshotUrlList;
        _isSale = appDetailInfo.IsForSale;
        _bannerUrls = screenshots;

        // Process slots
        _slotTransforms.Clear();
        // With no screenshots the 7-slot layout is still used. StartDownloadBanners then returns
        // at once, so every slot keeps the default sprite.
        if (null == screenshots || screenshots.Count <= 0)
        {
            _baselineSlotPositions = _slotPositions7;
        }
        else if (screenshots.Count >= 7)
        {
            _baselineSlotPositions = _slotPositions7;
        }
        else if (screenshots.Count > 4 && screenshots.Count < 7)
        {
            _baselineSlotPositions = _slotPositions5;
        }
        else if (screenshots.Count == 4)
        {
            _baselineSlotPositions = _slotPositions4;
        }
        else
        {
            // One to three screenshots use the 3-slot layout; StartDownloadBanners fills the spare
            // slots by wrapping around the URLs.
            _baselineSlotPositions = _slotPositions3;
        }

        // Children past the table's length are hidden. If there are fewer children than positions,
        // fewer slots are used.
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject slot = transform.GetChild(i).gameObject;
            if (i < _baselineSlotPositions.Count)
            {
                slot.transform.localPosition = _baselineSlotPositions[i];

                // The sale marker is shown only on the slot placed at the front position, entry 0.
                if (_isSale && slot.transform.localPosition == _baselineSlotPositions[0])
                {
                    slot.transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    slot.transform.GetChild(1).gameObject.SetActive(false);
                }

                // Slot order matches child order at this point, so slot i starts at table entry i.
                _slotTransforms.Add(slot.transform);
                Image sprite = slot.transform.GetChild(0).GetComponent<Image>();
                sprite.sprite = DefaultBannerSprite;
                slot.SetActive(true);
            }
            else
            {
                slot.SetActive(false);
            }
        }

        // Sets the initial draw order before any scroll happens.
        _UpdateBannerHierarchy();
    }
}
