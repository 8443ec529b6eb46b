/*
 * Keeps accelerometer sensibility in one static field, which the slider test expects to be set.
 */
using UnityEngine;

public class CarMain : MonoBehaviour {
	public static float accelerometerSensibility;
}
