/*
 * Holds the camera's Target, which the setup test expects to be the car's transform.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	public Transform Target;
}
