// Stand-in for the loop scroll view asset (not the asset itself): the part that
// LoopHorizontalScrollRect overrides and calls. RefillCells lays cells out from the start, making
// copies of prefabSource under content; each new cell gets its index through the ScrollCellIndex
// message, and cells are added until they cover the view. After the content moves (a drag or a
// scroll), LateUpdate adds and removes cells at either end until nothing more changes.
namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : EventSystems.UIBehaviour
    {
        public GameObject prefabSource;
        public int totalCount = -1;
        public RectTransform content;
        public float contentSpacing;
        protected GridLayoutGroup m_GridLayout;
        protected int directionSign;
        protected float threshold;
        protected int itemTypeStart, itemTypeEnd;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected virtual void Awake()
        {
            m_GridLayout = content.GetComponent<GridLayoutGroup>();
        }

        /// <summary>
        /// Takes no argument and always starts at item 0, while the asset's RefillCells has an
        /// optional starting item.
        /// </summary>
        public void RefillCells()
        {
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                Transform cell = content.GetChild(i);
                cell.SetParent(null);
                Object.Destroy(cell.gameObject);
            }
            itemTypeStart = itemTypeEnd = 0;
            content.localPosition = Vector3.zero;
            LateUpdate();
        }

        /// <summary>
        /// Only adds and removes cells. This stub has no dragging, inertia or elasticity, which the
        /// asset handles through its drag handlers and LateUpdate, as Unity's ScrollRect does.
        /// </summary>
        protected virtual void LateUpdate()
        {
            for (int guard = 0; guard < 1000 && UpdateItems(ViewBounds(), ContentBounds()); guard++) { }
        }

        Bounds ViewBounds()
        {
            var size = new Vector3(GetDimension(((RectTransform)transform).sizeDelta), 1);
            return new Bounds(size * 0.5f, size);
        }

        Bounds ContentBounds()
        {
            float length = 0;
            for (int i = 0; i < content.childCount; i++) length += GetSize((RectTransform)content.GetChild(i));
            var b = new Bounds();
            float start = GetDimension(content.localPosition);
            b.SetMinMax(new Vector3(start, 0), new Vector3(start + length, 1));
            return b;
        }

        RectTransform NewCell(int index, bool atStart)
        {
            var cell = (GameObject)Object.Instantiate(prefabSource);
            cell.transform.SetParent(content);
            if (atStart) cell.transform.SetSiblingIndex(0);
            cell.SendMessage("ScrollCellIndex", index, SendMessageOptions.DontRequireReceiver);
            return (RectTransform)cell.transform;
        }

        protected float NewItemAtEnd()
        {
            if (totalCount >= 0 && itemTypeEnd >= totalCount) return 0;
            return GetSize(NewCell(itemTypeEnd++, false));
        }

        protected float NewItemAtStart()
        {
            if (totalCount >= 0 && itemTypeStart <= 0) return 0;
            float size = GetSize(NewCell(--itemTypeStart, true));
            content.localPosition += (Vector3)GetVector(size * directionSign);
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            if (content.childCount == 0) return 0;
            var cell = (RectTransform)content.GetChild(content.childCount - 1);
            float size = GetSize(cell);
            cell.SetParent(null);
            Object.Destroy(cell.gameObject);
            itemTypeEnd--;
            return size;
        }

        protected float DeleteItemAtStart()
        {
            if (content.childCount == 0) return 0;
            var cell = (RectTransform)content.GetChild(0);
            float size = GetSize(cell);
            cell.SetParent(null);
            Object.Destroy(cell.gameObject);
            itemTypeStart++;
            content.localPosition -= (Vector3)GetVector(size * directionSign);
            return size;
        }
    }
}
