/*
 * Holds the MainGame reference, which the setup test expects the spawned car to carry.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {
	public MainGame gameScript;
}
