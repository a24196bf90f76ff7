/*
 * Writes "Cell" plus the received index into the Text, if one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollIndexCallback3 : MonoBehaviour
{
	public Text text;

	private void ScrollCellIndex(int idx)
	{
		string name = "Cell " + idx.ToString();
		if(text != null)
		{
			text.text = name;
		}
	}

}
