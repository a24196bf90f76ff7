/*
 * Spins its transform about local z each frame at 200 degrees per second in the negative
 * direction.
 */
using UnityEngine;
namespace Client.UI.Extension
{
	public class RotateEffect : MonoBehaviour
	{
		private Transform _t;
		private float RotateSpeed = -200f;

		private void Awake()
		{
			this._t = this.transform;
		}

		private void Update()
		{
			this._t.Rotate (new Vector3 (0, 0, Time.deltaTime * this.RotateSpeed));
		}
	}
}
