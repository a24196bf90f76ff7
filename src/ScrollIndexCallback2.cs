/*
 * Labels and renames a cell by its index and picks its preferred width from three values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollIndexCallback2 : MonoBehaviour
{
	public Text text;
	public LayoutElement element;
	static float[] randomWidths = new float[] { 100f, 150f, 50f };

	private void ScrollCellIndex(int idx)
	{
		string name = "Cell " + idx.ToString();
		if(text != null)
		{
			text.text = name;
		}
		// Abs keeps negative indexes in range; for example, index 4 gives 4 % 3 = 1, a width of
		// 150.
		element.preferredWidth = randomWidths[Mathf.Abs(idx) % 3];
		gameObject.name = name;
	}
}
