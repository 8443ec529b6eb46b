/*
 * On click, raises the shared player car one unit, levels its pitch and roll while keeping its
 * heading, and zeroes its velocity.
 */
using UnityEngine;

public class ResetCar : MonoBehaviour {
	
	public MainGame game;
	
	void OnClick () {
		Vector3 from = MainGame.PrefabCar.transform.position;
		MainGame.PrefabCar.transform.eulerAngles = new Vector3(0,MainGame.PrefabCar.transform.eulerAngles.y,0);
		MainGame.PrefabCar.transform.position = new Vector3(from.x,from.y + 1,from.z);
		MainGame.PrefabCar.rigidbody.velocity = Vector3.zero;
	}
}
