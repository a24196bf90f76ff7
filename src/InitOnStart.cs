/*
 * Fills the required LoopScrollRect's cells in Start, after Awake has run on the scene's objects.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Inits the loop scroll rect on start.
/// </summary>
[RequireComponent(typeof(LoopScrollRect))]
[DisallowMultipleComponent]
public class InitOnStart : MonoBehaviour {

	void Start ()
	{
		GetComponent<LoopScrollRect>().RefillCells();
	}

}
