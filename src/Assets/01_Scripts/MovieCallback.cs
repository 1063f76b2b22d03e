/*
 * Declares an empty MonoBehaviour that has no members.
 */
using UnityEngine;

public class MovieCallback : MonoBehaviour {
}
