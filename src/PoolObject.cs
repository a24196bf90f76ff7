/*
 * The same two fields in the global namespace, hidden from the component menu, one per object.
 */
using UnityEngine;
using DrabeNex;

[AddComponentMenu("")]
[DisallowMultipleComponent]
public class PoolObject : MonoBehaviour
{
	public string poolName;
	public bool isPooled;
}
