/*
 * Renames this GameObject to "Cell" plus the index it receives.
 */
using UnityEngine;

public class ScrollIndexCallback1 : MonoBehaviour
{
	private void ScrollCellIndex(int idx)
	{
		string name = "Cell " + idx.ToString();
		gameObject.name = name;
	}
}
