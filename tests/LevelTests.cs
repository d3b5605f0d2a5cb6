/*
 * Tests that build a level with Program.Level, press controlScript's buttons or drive cabCam by
 * hand, and read the results from the engine stub's objects, statics and console output. The scene
 * list, clock, input, PlayerPrefs and GameVars are all static. For that reason each test starts
 * from Load, which reloads the scene, and the assembly attribute runs the tests one at a time.
 * Output captures what a step writes to the console.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests {

	/// <summary>
	/// Sets sign-in before the level starts; a signed-out finish reports nothing to Social.
	/// </summary>
	static controlScript Load (string level, bool signedIn = true) {
		GameVars.isLoggedIn = signedIn;
		SceneManager.LoadScene(level);
		return Program.Level();
	}

	static string Output (Action act) {
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { act(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	static cabCam Drag (controlScript c, float x, float y, float dx, float dy) {
		cabCam cam = c.mainCamera.GetComponent<cabCam>();
		// The touch's deltaTime is left at 0, and FixedTouchDelta returns such a delta unchanged,
		// so the drag moves by exactly dx, dy.
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) } };
		cam.Update();
		Input.touches = new Touch[0];
		return cam;
	}

	static bool Controls () { return GameObject.Find("btn_gas").GetComponent<Button>().interactable; }

	[Fact]
	public void SetMassPutsTheCentreOfMassOnItsMarker () {
		DriveScript truck = Load("level2").vehicle;
		Assert.Equal(truck.GetComponent<setMass>().centerOfMass.localPosition, truck.GetComponent<Rigidbody>().centerOfMass);
	}

	[Fact]
	public void CameraStartsSixBehindAlongItsAngles () {
		Vector3 p = Load("level2").mainCamera.transform.position;
		Assert.Equal(3, p.y, 3);
		Assert.Equal(-5.196, p.z, 3);
	}

	[Fact]
	public void DragTurnsTheOrbitWithinItsPitchLimits () {
		controlScript c = Load("level2");
		Transform cam = Drag(c, 300, 300, 40, -20).transform;
		// From pitch 30 and yaw 0, a drag of (40, −20) turns to pitch 38 and yaw 16. Large drags
		// clamp the pitch to 90 and to 30.
		Assert.Equal(new Vector3(38, 16, 0), cam.eulerAngles);
		Assert.Equal(90, Drag(c, 300, 300, 0, -500).transform.eulerAngles.x);
		Assert.Equal(30, Drag(c, 300, 300, 0, 500).transform.eulerAngles.x);
		// Neither a drag on the wheel at (150,150) nor one made at timeScale 0.5 moves the pitch
		// off 30.
		Drag(c, 150, 150, 40, -20);
		Time.timeScale = 0.5f;
		Drag(c, 300, 300, 40, -20);
		Assert.Equal(30, cam.eulerAngles.x);
	}

	[Fact]
	public void DistanceZoomsWithPitch () {
		controlScript c = Load("level2");
		cabCam cam = Drag(c, 300, 300, 0, 0);
		// The distance eases toward a goal: 6.1 after one update, 8 after thirty more at pitch 30,
		// and back to 6 once the pitch is raised.
		Assert.Equal(6.1f, cam.distance, 3);
		for (int i = 0; i < 30; i++) cam.Update();
		Assert.Equal(8, cam.distance);
		Drag(c, 300, 300, 0, -200);
		for (int i = 0; i < 30; i++) cam.Update();
		Assert.Equal(6, cam.distance);
	}

	[Fact]
	public void TouchDeltaIsScaledToTheFrame () {
		cabCam cam = Load("level2").mainCamera.GetComponent<cabCam>();
		Time.deltaTime = 0.016f;
		Touch t = new Touch { deltaPosition = new Vector2(10, 4), deltaTime = 0.032f };
		// 0.016 over 0.032 halves (10, 4) to (5, 2).
		Assert.Equal(new Vector2(5, 2), cam.FixedTouchDelta(t));
		t.deltaTime = 0;
		Assert.Equal(new Vector2(10, 4), cam.FixedTouchDelta(t));
	}

	[Fact]
	public void StartReadsTheLeaderboardAndShowsTheIntro () {
		Assert.Contains("YOUR_LEADERBOARD_ID_LEVEL7", Output(() => Load("level7").fireDone()));
		controlScript c = null;
		// Animation.Play prints its clip's name, so the intro's textDown and closeMessage's textUp
		// show in the output.
		Assert.Contains("textDown", Output(() => c = Load("level1")));
		Assert.Contains("textUp", Output(c.closeMessage));
	}

	[Fact]
	public void GearSetsTheGasDirection () {
		controlScript c = Load("level2");
		Image gear = GameObject.Find("btn_transmission").GetComponent<Image>();
		foreach ((string sprite, float gas) in new[] { ("reverse", -1f), ("forward", 1f) }) {
			// Each click toggles the gear, starting from forward. Gas then gives −1 in reverse and
			// 1 in forward.
			c.transmissionControlClick();
			c.gasPedalDown();
			Assert.Equal((sprite, gas), (gear.sprite.name, c.vehicle.gasInput));
		}
		c.gasPedalUp();
		Assert.Equal(0, c.vehicle.gasInput);
	}

	[Fact]
	public void BrakeHoldsAndCancelsTheGas () {
		controlScript c = Load("level2");
		c.gasPedalDown();
		c.brakePedalDown();
		Assert.Equal((true, 0f), (c.vehicle.brakeInput, c.vehicle.gasInput));
		c.brakePedalUp();
		Assert.False(c.vehicle.brakeInput);
	}

	[Fact]
	public void PauseFreezesAndResumeUndoes () {
		controlScript c = Load("level2");
		c.pauseBtn();
		Assert.Equal((0f, true, false), (Time.timeScale, AudioListener.pause, Controls()));
		c.pauseResumeBtn();
		Assert.Equal((1f, false, true), (Time.timeScale, AudioListener.pause, Controls()));
	}

	[Fact]
	public void CameraButtonSwitchesToTheHeadCameraAndBack () {
		controlScript c = Load("level2");
		Component[] views = { c.mainCamera, c.headCamera, c.mirrors, c.mirrorsT };
		foreach (string on in new[] { "FTTT", "TFFF" }) {
			c.cameraBtn();
			Assert.Equal(on, string.Concat(Array.ConvertAll(views, v => v.gameObject.activeSelf ? "T" : "F")));
		}
	}

	[Fact]
	public void DoneStoresTheBestTimeOnce () {
		// PlayerPrefs outlives each test, so these keys are reset first.
		PlayerPrefs.SetInt("level5_time", 0);
		PlayerPrefs.SetInt("level6", 0);
		string Finish (float time, bool signedIn) {
			controlScript c = Load("level5", signedIn);
			Time.timeSinceLevelLoad = time;
			string once = Output(c.fireDone);
			Assert.Equal((0f, false, "Best Time: " + PlayerPrefs.GetInt("level5_time") + " sec"), (Time.timeScale, Controls(), c.timeText.text));
			// After a finish, a second fireDone or a fireFailed writes nothing.
			Assert.Empty(Output(() => { c.fireDone(); c.fireFailed(); }));
			return once;
		}
		// A time of 42.3 is stored as 42 and unlocks level6. A signed-out 43 keeps 42 and reports
		// nothing, and 41.7 then gives 41.
		string done = Finish(42.3f, true);
		Assert.Equal((1, 42), (PlayerPrefs.GetInt("level6"), PlayerPrefs.GetInt("level5_time")));
		Assert.Contains("score 42 reported", done);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_LEVEL5", done);
		Assert.DoesNotContain("Social", Finish(43, false));
		Assert.Equal(42, PlayerPrefs.GetInt("level5_time"));
		Finish(41.7f, true);
		Assert.Equal(41, PlayerPrefs.GetInt("level5_time"));
	}

	[Fact]
	public void FailureShowsTheAdEveryThirdTime () {
		GameVars.timesFailed = 0;
		controlScript c = Load("level2");
		// timesFailed persists across reloads, so the third failure shows the ad. restartBtn
		// reloads the scene, and Level rebuilds it.
		foreach (bool shown in new[] { false, false, true, false }) {
			Assert.Equal(shown, Output(c.fireFailed).Contains("Unity Ads: ad shown"));
			c.restartBtn();
			c = Program.Level();
		}
	}

	[Fact]
	public void ButtonsLoadTheScenesTheyName () {
		// nextBtn goes to the parking space's next level, level3. mainBtn's build index 1 loads a
		// scene named "1".
		foreach ((Action<controlScript> button, string scene) in new (Action<controlScript>, string)[] { (c => c.restartBtn(), "level2"), (c => c.nextBtn(), "level3"), (c => c.mainBtn(), "1") }) {
			button(Load("level2"));
			Assert.Equal((null, scene), (GameObject.Find("hud"), SceneManager.GetActiveScene().name));
		}
	}

	[Fact]
	public void SkipUnlocksAndLoadsTheNextLevel () {
		PlayerPrefs.SetInt("level9", 0);
		Load("level8").skipBtn();
		Assert.Equal((1, "level9"), (PlayerPrefs.GetInt("level9"), SceneManager.GetActiveScene().name));
	}

}
