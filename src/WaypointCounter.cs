/*
 * Raises MainGame's waypoint progress when the Player enters this trigger, but only if this is the
 * next waypoint in order.
 */
using UnityEngine;

public class WaypointCounter : MonoBehaviour {
	public int waypointValue = 1;
	private MainGame gameScript;
	
	void Start () {
		this.gameScript = GameObject.Find("MAIN").GetComponent<MainGame>();
	}
	
	void OnTriggerEnter(Collider other){
	    if(other.tag == "Player"){ 
		    // Right after a lap reset, entering the last waypoint again is ignored.
		    if(gameScript.currentWaypoint == 0 && this.waypointValue == gameScript.totalWaypoints){
				return;
			}else{
				if((gameScript.currentWaypoint + 1) == waypointValue)
					gameScript.currentWaypoint = this.waypointValue;
			}
		}
	}
}
