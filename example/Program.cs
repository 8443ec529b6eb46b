// The engine's part, and no more: builds the objects that the race scene holds and runs the frames
// of one race from lap times given on the command line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// LoadScene, Frame and Text are also what the tests use to build a scene, step time and read
/// labels.
/// </summary>
public static class Program {
	/// <summary>
	/// Sets the car's speed for each lap in Main: a 40-second lap gives 2000 / 40 = 50 units per
	/// second.
	/// </summary>
	const float trackLength = 2000;

	/// <summary>
	/// Parenting lets SetActiveRecursively on the parent reach the label, as the summary box needs.
	/// </summary>
	static UILabel Label(string name, GameObject parent = null) {
		GameObject label = new GameObject(name);
		if (parent != null)
			label.transform.parent = parent.transform;
		return label.AddComponent<UILabel>();
	}

	public static void LoadScene(int laps) {
		// Clearing lets repeated loads, as in the tests, leave no stale objects for
		// GameObject.Find, which returns the first active match.
		GameObject.scene.Clear();
		GameObject car = new GameObject("Car");
		car.tag = "Player";
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		car.AddComponent<CarControl>();
		// The car leaves the scene list and is stored as the "Car" asset named by CurrentCar, so
		// it gets no messages itself; the setup test expects the car in play to be a different
		// object at CarSpawn.
		GameObject.scene.Remove(car);
		Resources.assets["Car"] = car;
		PlayerPrefs.SetString("CurrentCar", "Car");

		new GameObject("CarSpawn").transform.position = new Vector3(10, 0, 5);
		GameObject camera = new GameObject("MainCamera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraControl>();
		camera.AddComponent<CamSmoothFollow>();
		foreach (string name in new[] { "TotalTime-Value", "LapTime-Value", "BestLap-Value", "Lap-Value" })
			Label(name);
		new GameObject("CounterSprite").AddComponent<UISprite>();

		MainGame game = new GameObject("MAIN").AddComponent<MainGame>();
		game.countingTime = 3;
		game.counters = new List<string> { "counter-3", "counter-2", "counter-1", "counter-go" };
		game.clipsName = new List<string> { "three", "two", "one", "go", "bestlap", "finish" };
		// Each clip is stored under "English-" plus its name, so Resources.Load finds it and
		// PlayClipAtPoint prints that name.
		foreach (string clip in game.clipsName)
			Resources.assets["English-" + clip] = new AudioClip { name = "English-" + clip };
		game.totalLaps = laps;
		game.totalWaypoints = 4;
		// Timers pair with prizes by place: the credits read "1st: 0'40''00 wins 1000" and so on.
		game.roundTimers = new List<float> { 40, 50, 60 };
		game.prizes = new List<int> { 1000, 500, 250 };
		game.summaryBox = new GameObject("SummaryBox");
		game.summaryTitleLabel = Label("SummaryTitle", game.summaryBox);
		game.summaryLabel = Label("Summary", game.summaryBox);
		game.summaryBox.SetActiveRecursively(false);
		game.creditsLabel = Label("Credits");

		// The four waypoints are numbered 1 to 4, matching totalWaypoints.
		for (int i = 1; i <= 4; i++) {
			GameObject waypoint = new GameObject("Waypoint" + i);
			waypoint.AddComponent<Collider>();
			waypoint.AddComponent<WaypointCounter>().waypointValue = i;
		}
		new GameObject("StartButton").AddComponent<StartGame>();
		new GameObject("ResetButton").AddComponent<ResetCar>().game = game;
		GameObject slider = new GameObject("AccelerometerSlider");
		slider.AddComponent<UISlider>();
		slider.AddComponent<SetAccelerometer>();
		GameObject needle = new GameObject("SpeedNeedle");
		// The sprite sits on the needle's own object, so its transform is the one Main reads.
		needle.AddComponent<SpeedNeedle>().sprite = needle.AddComponent<UISprite>();
		GameObject track = new GameObject("Track");
		track.AddComponent<FuzzyTexture>().mipmap = 1;
		for (int i = 1; i <= 2; i++) {
			GameObject part = new GameObject("TrackPart" + i);
			part.transform.parent = track.transform;
			part.AddComponent<Renderer>().material = new Material { mainTexture = new Texture() };
		}

		// Every object gets Awake before any gets Start. Each pass iterates a copy of the scene
		// list, because handlers may add objects and changing a List during foreach throws.
		foreach (string message in new[] { "Awake", "Start" })
			foreach (GameObject g in GameObject.scene.ToArray())
				g.SendMessage(message);
	}

	/// <summary>
	/// Objects added during this frame get their first Update on the next call.
	/// </summary>
	public static void Frame(float seconds) {
		Time.deltaTime = seconds;
		foreach (GameObject g in GameObject.scene.ToArray())
			g.SendMessage("Update");
	}

	/// <summary>
	/// Throws NullReferenceException if no active object has that name.
	/// </summary>
	public static string Text(string name) {
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	public static void Main(string[] args) {
		List<float> laps = new List<float> { 45, 38.5f, 41 };
		if (args.Length > 0)
			laps = new List<string>(args).ConvertAll(a => float.Parse(a, CultureInfo.InvariantCulture));
		LoadScene(laps.Count);
		MainGame game = GameObject.Find("MAIN").GetComponent<MainGame>();
		UISprite counter = GameObject.Find("CounterSprite").GetComponent<UISprite>();
		Console.WriteLine(game.creditsLabel.text);

		GameObject.Find("StartButton").SendMessage("OnClick");
		string shown = counter.spriteName;
		// Runs 60 fps frames and prints each counter sprite name once, when it changes.
		while (game.GetGameState() != GameState.Racing) {
			Frame(1 / 60f);
			if (counter.spriteName != shown)
				Console.WriteLine(shown = counter.spriteName);
		}

		GameObject car = MainGame.PrefabCar;
		Transform needle = GameObject.Find("SpeedNeedle").transform;
		foreach (float lap in laps) {
			// The speed points along the car's forward direction so the needle reads it: 2000 / 45
			// ≈ 44.4 for a 45-second lap.
			car.rigidbody.velocity = car.transform.forward * (trackLength / lap);
			int frames = (int)Math.Round(lap * 60);
			// For a 45-second lap, frames = 2700 and the waypoints fall on frames 675, 1350, 2025
			// and 2700. The i++ inside the Find argument moves to the next waypoint, and after the
			// fourth no later frame matches.
			for (int f = 1, i = 1; f <= frames; f++) {
				// Each waypoint is crossed in the frame that ends its quarter of the lap.
				if (f == Math.Round(frames * i / 4.0))
					GameObject.Find("Waypoint" + i++).SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
				// The frame follows the crossing, so that frame's Update already sees it.
				Frame(1 / 60f);
			}
			Console.WriteLine("lap {0}: {1}, best {2}, total {3}, needle {4:0.0}", Text("Lap-Value"), Text("LapTime-Value"), Text("BestLap-Value"), Text("TotalTime-Value"), needle.eulerAngles.z);
		}

		// Waits until the summary box is shown; the tests see it between 2 and 4 seconds after the
		// finish.
		while (!game.summaryBox.active)
			Frame(1 / 60f);
		Console.WriteLine(game.summaryTitleLabel.text);
		Console.WriteLine(game.summaryLabel.text);
		// PlayerPrefs lives only in memory, so this is the prize won in this run, or 0.
		Console.WriteLine("money: " + PlayerPrefs.GetInt("money"));
	}
}
