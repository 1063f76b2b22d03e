/*
 * Spins the object six degrees about its Z axis every frame.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class RotateOptions2 : MonoBehaviour {
	private void Start () {
		this.UpdateAsObservable ().
			Subscribe ( _ => {
				transform.Rotate (new Vector3 (0, 0, 6));
			});
	}
}
