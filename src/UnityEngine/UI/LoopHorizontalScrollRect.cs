/*
 * Horizontal form of LoopScrollRect that measures items along x. On each bounds check it adds an
 * item at any end the view has passed and removes an item at an end lying beyond the threshold.
 */
namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
	[DisallowMultipleComponent]
	public class LoopHorizontalScrollRect : LoopScrollRect
	{
		protected override float GetSize(RectTransform item)
		{
			// An item's size includes the spacing: with a grid layout every item counts the cell
			// width, otherwise its preferred width.
			float size = contentSpacing;
			if (m_GridLayout != null)
			{
				size += m_GridLayout.cellSize.x;
			}
			else
			{
				size += LayoutUtility.GetPreferredWidth(item);
			}
			return size;
		}

		protected override float GetDimension(Vector2 vector)
		{
			return vector.x;
		}

		protected override Vector2 GetVector(float value)
		{
			return new Vector2(-value, 0);
		}

		protected override void Awake()
		{
			base.Awake();

			directionSign = 1;
			GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
			// Only a grid with a fixed row count is supported; any other constraint is logged as
			// an error, but Awake still completes.
			if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
			{
				Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
			}
		}

		protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
		{
			bool changed = false;
			if (viewBounds.max.x > contentBounds.max.x)
			{
				float size = NewItemAtEnd();
				if (size > 0)
				{
					if (threshold < size)
					{
						// Threshold becomes 1.1 times the largest item added so far (size 100
						// gives 110), so an item just added is not deleted on the next check.
						threshold = size * 1.1f;
					}
					changed = true;
				}
			}
			else if (viewBounds.max.x < contentBounds.max.x - threshold)
			{
				float size = DeleteItemAtEnd();
				if (size > 0)
				{
					changed = true;
				}
			}

			if (viewBounds.min.x < contentBounds.min.x)
			{
				float size = NewItemAtStart();
				if (size > 0)
				{
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
					changed = true;
				}
			}
			else if (viewBounds.min.x > contentBounds.min.x + threshold)
			{
				float size = DeleteItemAtStart();
				if (size > 0)
				{
					changed = true;
				}
			}

			return changed;
		}
	}
}
