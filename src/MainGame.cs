/*
 * Runs a timed lap race and its prize summary. Awake spawns the car saved under CurrentCar at
 * CarSpawn, aims the camera scripts at it, loads localized voice clips and finds missing UI
 * labels. Update moves GameState from Intro to Counting once gameStart is set from outside,
 * through a sprite-and-voice countdown to Racing, then to Finished. A lap ends when
 * currentWaypoint, raised by the waypoint triggers, equals totalWaypoints. Shortly after
 * finishing, SetPrize ranks the best lap and credits money.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainGame : MonoBehaviour {
	public float countingTime = 3.0f;
	public Transform skyboxPrefab;
	public List<string> counters;
	public List<string> clipsName;
	private List<AudioClip> clips;
	public UISprite target;
	public UILabel totalTimeLabel;
	public UILabel lapTimeLabel;
	public UILabel fastestLapTimeLabel;
	public UILabel lapCounterLabel;
	
	//Waypoints variables
	public int totalLaps = 1;
	public GameObject waypointsParent;
	public bool useWaypoints;
	public Transform car;
	[System.NonSerialized]
	public static GameObject PrefabCar;
	public bool sleepScreen;
	
	//Private Variables For Game
	private float totalLapTime;
	private float lapStartTime;
	private float fastestLapTime;
	private float lapTime;
	private GameState gameState;
	private float countingTimer;
	private float timePerCount;
	private int currentState;
	
	//Time convert
	private int timerMinutes;
	private int timerSeconds;
	private int timerFraction;
	
	//Waypoints
	public int currentWaypoint;
	public int totalWaypoints;
	
	//GameRestart
	private int lapNumber = 1;
	private Transform carSpawnPoint;
	public List<int> prizes;
	public List<float> roundTimers;
	public int position;
	
	//Summary Objects
	public GameObject summaryBox;
	public UILabel creditsLabel;
	public UILabel summaryLabel;
	public UILabel summaryTitleLabel;
	
	public bool gameStart;
	
	void Awake () {
		Application.targetFrameRate = 60;
		
		carSpawnPoint = GameObject.Find("CarSpawn").transform;
		
		PrefabCar = Instantiate(Resources.Load(PlayerPrefs.GetString("CurrentCar")),carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
		PrefabCar.GetComponent<CarControl>().gameScript = this;
		car = PrefabCar.transform;
		 
		GameObject mainCamera = GameObject.Find("MainCamera");
		mainCamera.GetComponent<CameraControl>().Target = car;
		mainCamera.GetComponent<CamSmoothFollow>().target = car;
		
		if(PlayerPrefs.HasKey("language"))
			Localization.instance.currentLanguage = PlayerPrefs.GetString("language");
		else
			Localization.instance.currentLanguage = "English";
		
		string lang = Localization.instance.currentLanguage;
		clips = new List<AudioClip>();
		
		// Clips keep clipsName order: one per countdown entry, then index counters.Count for a new
		// best lap and counters.Count+1 for the finish.
		foreach(string c in clipsName){
			clips.Add(Resources.Load(lang + "-" + c) as AudioClip);
		}
		
		if(!sleepScreen)
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
		currentState = 0;
		gameState = GameState.Intro;
		// With the default 3 s and three counters, each countdown step lasts 1 s.
		timePerCount = countingTime / counters.Count; 
		countingTimer = 0;
		if(totalTimeLabel == null)
			totalTimeLabel = GameObject.Find("TotalTime-Value").GetComponent<UILabel>();
		if(lapTimeLabel == null)
			lapTimeLabel = GameObject.Find("LapTime-Value").GetComponent<UILabel>();
		if(fastestLapTimeLabel == null)
			fastestLapTimeLabel = GameObject.Find("BestLap-Value").GetComponent<UILabel>();
		if(lapCounterLabel == null)
			lapCounterLabel = GameObject.Find("Lap-Value").GetComponent<UILabel>();
		if(target == null)
			target = GameObject.Find("CounterSprite").GetComponent<UISprite>();
		
		lapCounterLabel.text = lapNumber.ToString() + "/" + totalLaps.ToString();
		
		// Reads the first three roundTimers and prizes, so both lists need at least three entries.
		this.creditsLabel.text = string.Format(
			Localization.instance.Get("creditsSummary"),
			formatTime(roundTimers[0],false), prizes[0],											//Position 1
			formatTime(roundTimers[1],false), prizes[1],											//Positon 2
			formatTime(roundTimers[2],false), prizes[2]												//Position 3
		);
	}
	
	public GameState GetGameState(){
		return this.gameState;
	}
	
	/// <summary>
	/// Splits seconds into minutes, seconds and hundredths: 75.456 gives 1'15''45. useDelta only
	/// shifts the shown value by one frame; the timer fields are just scratch space.
	/// </summary>
	public string formatTime(float timePassed, bool useDelta){
		string r;
		if(timePassed != 0){
			if(useDelta)
				timePassed += Time.deltaTime;
			
			timerMinutes = (int)(timePassed / 60);
			timerSeconds = (int)(timePassed % 60);
			timerFraction = (int)((timePassed * 100) % 100);
			
			r = string.Format("{0:0}'{1:00}''{2:00}",timerMinutes,timerSeconds,timerFraction);
		}else{
			r = "0'00''00";
		}
		return r;
	}
	
	void Update () {
		if(gameState == GameState.Counting){
			countingTimer += Time.deltaTime;
			// Each interval shows the next counter sprite and plays its clip, and one more
			// interval passes after the last, so three counters at 1 s appear at 1, 2 and 3 s and
			// racing starts at 4 s.
			if(currentState >= counters.Count){
				if(countingTimer >= timePerCount){
					gameState = GameState.Racing;
					target.enabled = false;
				}
			}else{
				if(countingTimer >= timePerCount){
					target.spriteName = counters[currentState];
					target.MakePixelPerfect();
					AudioSource.PlayClipAtPoint(clips[currentState],Camera.main.transform.position);
					countingTimer = 0;
					currentState ++;
				}
			}
		}
		
		// Checked after the countdown block, so the first counting tick happens on the next frame.
		if(this.gameState == GameState.Intro && this.gameStart){
			gameState = GameState.Counting;
			target.enabled = true;
		}
		
		if(gameState == GameState.Racing){
			totalLapTime += Time.deltaTime;
			totalTimeLabel.text = formatTime(totalLapTime,true);
			lapTime = totalLapTime - lapStartTime;
			lapTimeLabel.text = formatTime(lapTime,false);
			
			if(currentWaypoint == totalWaypoints){
				// Resetting to 0 lets the waypoint triggers count the next lap from the first
				// waypoint.
				currentWaypoint = 0;
				
				// The first finished lap seeds the best time, so it never plays the new-best clip.
				if(fastestLapTime == 0)
					fastestLapTime = lapTime;
				
				if(lapTime < fastestLapTime){
					fastestLapTime = lapTime;
					// On the final lap the finish clip plays instead of the new-best clip.
					if(lapNumber != totalLaps){
						AudioSource.PlayClipAtPoint(clips[counters.Count],Camera.main.transform.position);
					}
				}
				fastestLapTimeLabel.text = formatTime(fastestLapTime,false);
				
				lapNumber++;
				
				if(lapNumber > totalLaps){
					AudioSource.PlayClipAtPoint(clips[counters.Count+1],Camera.main.transform.position);
					// Undoing the increment keeps the label at totalLaps/totalLaps after
					// finishing.
					lapNumber --;
					gameState = GameState.Finished;
					target.enabled = true;
					target.spriteName = "counter-finish";
					target.MakePixelPerfect();
					// countingTime is reused here as the post-finish delay, and SetPrize runs once
					// it exceeds 3 s.
					countingTime = 0;
				}
				
				lapStartTime = totalLapTime;
				
				lapCounterLabel.text = lapNumber.ToString() + "/" + totalLaps.ToString();
			}
		}
		if(gameState == GameState.Finished){
			countingTime += Time.deltaTime;
			if(countingTime > 3){
				SetPrize();
				// Dropping far below 3 keeps SetPrize from firing again on the following frames.
				countingTime = -9999;
			}
		}
	}
	
	/// <summary>
	/// The first round timer that the best lap meets or beats decides prize and position: with
	/// roundTimers 60, 70, 80 and a best lap of 65, index 1 matches, giving position 2 and
	/// prizes[1]. With no match, prize stays 0 and position is left unchanged.
	/// </summary>
	public void SetPrize(){
		int prize = 0;
		for(int i = 0; i < roundTimers.Count; i++){
			if(prize == 0 && fastestLapTime <= roundTimers[i]){
				prize = prizes[i];
				position = i+1;
			}
		}
		
		if(prize > 0)
			PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money") + prize);
		
		// Positions 1 to 3 get the congratulation text, and any other value shows the failed
		// summary.
		if(position >= 1 && position <= 3){
			summaryTitleLabel.text = Localization.instance.Get("summaryCongratulations");
			summaryLabel.text = string.Format(
				Localization.instance.Get("positionSummary"),
				formatTime(fastestLapTime,false),
				Localization.instance.Get("position_"+position),
				prize
			);
		}else{
			summaryTitleLabel.text = Localization.instance.Get("summaryFailed");
			summaryLabel.text = string.Format(
				Localization.instance.Get("failedSummary"),
				formatTime(fastestLapTime,false)
			);
		}
		
		
		this.summaryBox.SetActiveRecursively(true);
		PlayerPrefs.Save();
	}
}

//Game Status
public enum GameState{
	Intro, Counting, Racing, Paused, Finished
}
