/*
 * Keeps a UI slider in step with the saved accelerometer sensitivity, defaulting it to 0.4, and
 * pushes slider changes to PlayerPrefs and CarMain's static value.
 */
using UnityEngine;

public class SetAccelerometer : MonoBehaviour {
	private CarMain car;
	
	void Awake(){
		if(!PlayerPrefs.HasKey("accelerometer_sensibility"))
			PlayerPrefs.SetFloat("accelerometer_sensibility",0.4F);
		
		GetComponent<UISlider>().sliderValue = PlayerPrefs.GetFloat("accelerometer_sensibility");
	}
	
	void OnSliderChange(float val){
		PlayerPrefs.SetFloat("accelerometer_sensibility",val);
		
		CarMain.accelerometerSensibility = PlayerPrefs.GetFloat("accelerometer_sensibility");
	}
}
