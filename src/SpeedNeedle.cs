/*
 * Rotates a needle sprite each frame by the car's speed along its facing, treating backward motion
 * as zero.
 */
using UnityEngine;

public class SpeedNeedle : MonoBehaviour {
	public Transform Target;
	public UISprite sprite;
	public float minSpeed,maxSpeed;
	public float minAngle = -134.0f;
	public float maxAngle = 134.0f;
	public bool useKmPerHour;
	
	private float SpeedMS;
	private float toAdd;
	private float percent;
		
	void Start () {
		this.Target = MainGame.PrefabCar.transform;
	}
	
	void Update () {
		SpeedMS = Vector3.Dot(Target.rigidbody.velocity,Target.transform.forward);
		if (SpeedMS < 0) SpeedMS = 0;
		
		if(useKmPerHour)
			SpeedMS = SpeedMS * 3.6F;
		
		// Maps 0–100 linearly onto minAngle..maxAngle. With the defaults, 50 gives 0 degrees, and
		// speeds above 100 turn past maxAngle.
		percent = SpeedMS / 100;
		
		toAdd = minAngle + (percent * (maxAngle - minAngle));
		
		sprite.transform.eulerAngles = new Vector3(0,0,toAdd);
	}
}
