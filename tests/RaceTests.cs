/*
 * Drives the race scene from Program.LoadScene through xUnit tests that click buttons, cross
 * waypoints and step frames, then check labels, game states, prefs and transforms. Race loads a
 * scene and runs the countdown, Lap spends a given time in one frame and then crosses all four
 * waypoints, and Cross fakes a collider entering a waypoint. The engine's scene, assets and prefs
 * are static, so most tests rebuild the scene and several clear PlayerPrefs before they start.
 */
using UnityEngine;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RaceTests {
	static MainGame Game() {
		return GameObject.Find("MAIN").GetComponent<MainGame>();
	}

	/// <summary>
	/// Defaults to the car in play; another object's collider tests crossings that should not
	/// count.
	/// </summary>
	static void Cross(int waypoint, GameObject by = null) {
		GameObject.Find("Waypoint" + waypoint).SendMessage("OnTriggerEnter", (by ?? MainGame.PrefabCar).GetComponent<Collider>());
	}

	// Loads the scene, clicks start and runs the countdown; its last frame counts into the first lap.
	static MainGame Race(int laps) {
		Program.LoadScene(laps);
		GameObject.Find("StartButton").SendMessage("OnClick");
		while (Game().GetGameState() != GameState.Racing)
			Program.Frame(0.25f);
		return Game();
	}

	/// <summary>
	/// The closing zero-length frame gives an Update after the crossings that adds no time, so a
	/// later Lap(40) reads exactly 0'40''00.
	/// </summary>
	static void Lap(float seconds) {
		Program.Frame(seconds);
		for (int i = 1; i <= 4; i++)
			Cross(i);
		Program.Frame(0);
	}

	[Fact]
	public void FormatTimeSplitsMinutesSecondsAndHundredths() {
		MainGame game = new GameObject("MAIN").AddComponent<MainGame>();
		// 75.25 s splits into 1 minute, 15 seconds and 25 hundredths; passing true is expected to
		// add Time.deltaTime, giving 75.25 + 0.5 = 75.75.
		Assert.Equal("0'00''00", game.formatTime(0, false));
		Assert.Equal("1'15''25", game.formatTime(75.25f, false));
		Time.deltaTime = 0.5f;
		Assert.Equal("1'15''75", game.formatTime(75.25f, true));
	}

	[Fact]
	public void SetupSpawnsTheSavedCarAndShowsTheCredits() {
		PlayerPrefs.DeleteAll();
		Program.LoadScene(3);
		GameObject car = MainGame.PrefabCar;
		// The car in play must be a copy, not the stored asset.
		Assert.NotSame(Resources.Load(PlayerPrefs.GetString("CurrentCar")), car);
		Assert.Equal("Player", car.tag);
		Assert.Equal(GameObject.Find("CarSpawn").transform.position, car.transform.position);
		Assert.Same(Game(), car.GetComponent<CarControl>().gameScript);
		GameObject camera = GameObject.Find("MainCamera");
		Assert.Same(car.transform, camera.GetComponent<CameraControl>().Target);
		Assert.Same(car.transform, camera.GetComponent<CamSmoothFollow>().target);
		Assert.Equal("1/3", Program.Text("Lap-Value"));
		Assert.Equal("1st: 0'40''00 wins 1000, 2nd: 0'50''00 wins 500, 3rd: 1'00''00 wins 250", Game().creditsLabel.text);
	}

	[Fact]
	public void StartClickRunsTheCountdownThenTheRace() {
		Program.LoadScene(3);
		MainGame game = Game();
		UISprite sprite = GameObject.Find("CounterSprite").GetComponent<UISprite>();
		// A frame before the click must leave the game in Intro.
		Program.Frame(1);
		Assert.Equal(GameState.Intro, game.GetGameState());
		GameObject.Find("StartButton").SendMessage("OnClick");
		Program.Frame(0);
		foreach (string counter in new[] { "counter-3", "counter-2", "counter-1", "counter-go" }) {
			// Each counter sprite is expected to appear 0.5 to 0.75 seconds after the one before
			// it.
			Program.Frame(0.5f);
			Assert.NotEqual(counter, sprite.spriteName);
			Program.Frame(0.25f);
			Assert.Equal(counter, sprite.spriteName);
		}
		Assert.Equal(GameState.Counting, game.GetGameState());
		// The race starts 0.75 seconds after "counter-go", and the sprite is then hidden.
		Program.Frame(0.75f);
		Assert.Equal(GameState.Racing, game.GetGameState());
		Assert.False(sprite.enabled);
	}

	[Fact]
	public void WaypointsInOrderCountLapsUntilTheFinish() {
		MainGame game = Race(3);
		GameObject other = new GameObject("Other");
		other.AddComponent<Collider>();
		Cross(1, other);
		Cross(4);
		Cross(2);
		// A crossing by another object, or out of order, leaves currentWaypoint at 0. Then
		// waypoint 1 counts but a skip to 3 does not.
		Assert.Equal(0, game.currentWaypoint);
		Cross(1);
		Cross(3);
		Assert.Equal(1, game.currentWaypoint);

		Lap(45);
		Assert.Equal("2/3", Program.Text("Lap-Value"));
		// 45 seconds plus the countdown's last quarter-second frame gives 45.25.
		Assert.Equal("0'45''25", Program.Text("BestLap-Value"));
		Lap(40);
		Assert.Equal("0'40''00", Program.Text("BestLap-Value"));
		// A slower lap keeps the best at 40, and the third lap finishes the race with the lap
		// label staying at 3/3.
		Lap(50);
		Assert.Equal("0'40''00", Program.Text("BestLap-Value"));
		Assert.Equal(GameState.Finished, game.GetGameState());
		Assert.Equal("counter-finish", GameObject.Find("CounterSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("3/3", Program.Text("Lap-Value"));
	}

	[Fact]
	public void PrizeAndSummaryFollowTheBestLap() {
		PlayerPrefs.DeleteAll();
		MainGame game = Race(1);
		Lap(30);
		Program.Frame(2);
		Assert.False(game.summaryBox.active);
		Program.Frame(2);
		Assert.True(game.summaryBox.active);
		// A best of 30.25 beats the 40-second first place, so 1000 is saved as money.
		Assert.Equal(1000, PlayerPrefs.GetInt("money"));
		Assert.Equal("Congratulations!", game.summaryTitleLabel.text);
		Assert.Equal("Best lap 0'30''25: 1st place, prize 1000", game.summaryLabel.text);

		PlayerPrefs.DeleteAll();
		game = Race(1);
		Lap(70);
		Program.Frame(4);
		Assert.True(game.summaryBox.active);
		// A best of 70.25 is over every timer, so no money is saved.
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		Assert.Equal("Race failed", game.summaryTitleLabel.text);
		Assert.Equal("Best lap 1'10''25: too slow for a prize", game.summaryLabel.text);
	}

	[Fact]
	public void ResetPutsTheCarUprightAndStopsIt() {
		Program.LoadScene(1);
		GameObject car = MainGame.PrefabCar;
		car.transform.position = new Vector3(1, 2, 3);
		car.transform.eulerAngles = new Vector3(20, 90, 30);
		car.rigidbody.velocity = new Vector3(5, 0, 5);
		GameObject.Find("ResetButton").SendMessage("OnClick");
		// Reset keeps only the y rotation, lifts the car by 1 and zeroes its velocity: (1, 2, 3)
		// becomes (1, 3, 3).
		Assert.Equal(new Vector3(0, 90, 0), car.transform.eulerAngles);
		Assert.Equal(new Vector3(1, 3, 3), car.transform.position);
		Assert.Equal(Vector3.zero, car.rigidbody.velocity);
	}

	[Fact]
	public void AccelerometerSliderSavesAndSetsTheSensibility() {
		PlayerPrefs.DeleteAll();
		Program.LoadScene(1);
		UISlider slider = GameObject.Find("AccelerometerSlider").GetComponent<UISlider>();
		// With prefs cleared the slider starts at 0.4. Setting it sends OnSliderChange, which
		// saves the value and copies it to the static field.
		Assert.Equal(0.4f, slider.sliderValue);
		slider.sliderValue = 0.7f;
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("accelerometer_sensibility"));
		Assert.Equal(0.7f, CarMain.accelerometerSensibility);
	}

	[Fact]
	public void SpeedNeedleFollowsTheForwardSpeed() {
		Program.LoadScene(1);
		GameObject car = MainGame.PrefabCar;
		SpeedNeedle needle = GameObject.Find("SpeedNeedle").GetComponent<SpeedNeedle>();
		// Sets the speed along the car's forward direction, runs one frame and returns the
		// needle's z angle.
		float NeedleAt(float speed) {
			car.rigidbody.velocity = car.transform.forward * speed;
			Program.Frame(0.1f);
			return needle.sprite.transform.eulerAngles.z;
		}
		Assert.Equal(0, NeedleAt(50), 3);
		Assert.Equal(-134, NeedleAt(-20), 3);
		needle.useKmPerHour = true;
		// With km/h the expected angle for a speed of 10 is -134 + 0.36 × 268 ≈ -37.5, checked to
		// 3 decimals.
		Assert.Equal(-134 + 0.36 * 268, NeedleAt(10), 3);
	}

	[Fact]
	public void TrackTexturesGetTheMipBiasAndAnisoLevel() {
		Program.LoadScene(1);
		FuzzyTexture fuzzy = GameObject.Find("Track").GetComponent<FuzzyTexture>();
		// Track itself has no Renderer, so only its two parts' renderers are found.
		Component[] renderers = fuzzy.GetComponentsInChildren(typeof(Renderer));
		Assert.Equal(2, renderers.Length);
		foreach (Renderer r in renderers) {
			Assert.Equal(1, r.material.mainTexture.mipMapBias);
			Assert.Equal(9, r.material.mainTexture.anisoLevel);
		}
	}
}
