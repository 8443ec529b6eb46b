/*
 * On click, sets gameStart on the MAIN object's MainGame, which starts the countdown.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {
	void OnClick(){
		GameObject.Find("MAIN").GetComponent<MainGame>().gameStart = true;
	}
}
