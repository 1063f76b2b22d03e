/*
 * Slides the object 0.02 units per frame along its local X, turning back once its world X passes
 * the camera's left or right viewport edge.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class SlideOption : MonoBehaviour {
	
	/// <summary>
	/// Static: all instances share the edges from the latest Start.
	/// </summary>
	static Vector3 lb;
	static Vector3 rt;
	Vector3 targetPosition;
	// Use this for initialization
	void Start () {
		lb = Camera.main.ViewportToWorldPoint (new Vector3 (0, 1));
		rt = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1));

		targetPosition = new Vector3 (0.02f, 0, 0);
		this.UpdateAsObservable ().
			Subscribe ( _ => {

				transform.Translate (targetPosition);

				if (transform.position.x >  rt.x) {
					targetPosition = new Vector3 (-0.02f, 0, 0);
				} else if (transform.position.x < lb.x) {
					targetPosition = new Vector3 (0.02f, 0, 0);
				}
			});
	}
}
