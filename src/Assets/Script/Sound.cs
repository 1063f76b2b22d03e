/*
 * Holds the decision and cancel clips played by UI buttons.
 */
using UnityEngine;

public class Sound : CV {

	public AudioClip Decision;
	public AudioClip Cancel;

}
