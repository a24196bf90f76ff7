/*
 * Component holding a pool name and a pooled flag, in the DrabeNex namespace.
 */
using UnityEngine;

namespace DrabeNex
{
	public class PoolObject : MonoBehaviour
	{
	
		public string poolName;
		public bool isPooled;

	}

}
