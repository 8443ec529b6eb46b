/*
 * Holds the transform that the setup test expects to be the spawned car's.
 */
using UnityEngine;

public class CamSmoothFollow : MonoBehaviour {
	public Transform target;
}
