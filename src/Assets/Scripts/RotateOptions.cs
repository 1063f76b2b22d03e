/*
 * Spins the object about its Z axis by Speed degrees every frame.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class RotateOptions : MonoBehaviour {
	public float Speed = -0.6f;
	private void Start () {
		this.UpdateAsObservable ().
			Subscribe ( _ => {
				transform.Rotate (new Vector3 (0, 0, Speed));
			});
	}
}
