// Plays Unity's part for one level: builds the scene in code, starts the scripts and feeds them
// the player's input, one event a frame. Usage: dotnet run --project example -- LEVEL EVENT...
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Find in the engine stub skips inactive objects, so anything made here with active false, such as
/// the head camera or the mirrors, can't be looked up by name.
/// </summary>
public static class Program {

	static GameObject Make (string name, bool active = true, string tag = null) {
		GameObject o = new GameObject(name);
		o.SetActive(active);
		o.tag = tag;
		return o;
	}

	// Builds the active scene's level as its Unity scene holds it, and starts it.
	public static controlScript Level () {
		// The scene name must be "level" followed by an integer, because the parking space's next
		// level is built from it below: "level2" gives "level3".
		string level = SceneManager.GetActiveScene().name;
		GameObject truck = Make("truck");
		truck.AddComponent<Rigidbody>();
		GameObject marker = Make("centerOfMass");
		marker.transform.parent = truck.transform;
		marker.transform.localPosition = new Vector3(0, -0.5f, 0.2f);
		setMass mass = truck.AddComponent<setMass>();
		mass.centerOfMass = marker.transform;

		GameObject wheel = Make("steeringWheel");
		// With TouchSteering's default radius of 100, any touch within 100 of screen point
		// (150,150) counts as on the wheel.
		wheel.transform.position = new Vector3(150, 150, 0);
		cabCam cam = Make("mainCamera").AddComponent<cabCam>();
		cam.target = truck.transform;
		cam.steeringWheel = wheel.AddComponent<TouchSteering>();
		// After cam.Start the tests expect the camera at y 3 and z −5.196. That is the offset
		// (0,0,−6) turned by this 30° pitch: 6·sin30 = 3 and −6·cos30 ≈ −5.196.
		cam.transform.rotation = Quaternion.Euler(30, 0, 0);
		GameObject head = Make("headCamera", false);
		foreach (GameObject c in new[] { cam.gameObject, head }) c.AddComponent<cameraRotation>();

		GameObject hud = Make("hud");
		hud.AddComponent<Animation>().clip = new AnimationClip { length = 0.5f };
		controlScript control = hud.AddComponent<controlScript>();
		control.vehicle = truck.AddComponent<DriveScript>();
		control.hudHolder = hud;
		control.mainCamera = cam.gameObject.AddComponent<Camera>();
		control.headCamera = head.AddComponent<Camera>();
		control.mirrors = Make("mirrors", false).transform;
		control.mirrorsT = Make("mirrorsT", false).transform;
		control.trailerScript = truck.AddComponent<attachTrailer>();
		control.reverseControl = new Sprite { name = "reverse" };
		control.timeText = Make("timeText").AddComponent<Text>();
		control.parkingScript = Make("parkingSpace").AddComponent<Parkingspace>();
		control.parkingScript.nextLevelName = "level" + (int.Parse(level.Substring(5)) + 1);
		Make("Minimap").transform.parent = Make("levelCanvas").transform;
		foreach (string b in new[] { "btn_transmission", "btn_gas", "btn_brake", "btn_pause", "btn_camera" })
			Make(b, true, "controlButton").AddComponent<Button>();
		GameObject.Find("btn_transmission").AddComponent<Image>().sprite = new Sprite { name = "forward" };

		mass.Start();
		cam.Start();
		control.Start();
		return control;
	}

	// One frame of 0.02 s of real time.
	static void Frame (controlScript control) {
		// deltaTime follows timeScale as in Unity: 0.02 at 1, 0.01 at 0.5, and 0 while paused,
		// which also stops timeSinceLevelLoad.
		Time.deltaTime = 0.02f * Time.timeScale;
		Time.timeSinceLevelLoad += Time.deltaTime;
		if (control.mainCamera.gameObject.activeSelf) control.mainCamera.GetComponent<cabCam>().Update();
	}

	public static void Main (string[] args) {
		// Sign-in is assumed here; in the tests, a signed-out finish reports nothing to Social.
		GameVars.isLoggedIn = true;
		SceneManager.LoadScene(args[0]);
		controlScript control = Level();
		foreach (string e in args.Skip(1)) {
			// "drag:300,300,40,-20" splits into drag and four numbers. "wait:1.5" splits into wait
			// and 1.5, which runs 75 frames.
			string[] p = e.Split(':', ',');
			// An event that names a public parameterless method declared by controlScript itself,
			// such as pauseBtn, is invoked. Inherited methods such as StopAllCoroutines are not.
			var method = typeof(controlScript).GetMethod(e, Type.EmptyTypes);
			if (method != null && method.DeclaringType == typeof(controlScript)) method.Invoke(control, null);
			else if (p[0] == "drag") {
				float[] f = p.Skip(1).Select(float.Parse).ToArray();
				// The touch's deltaTime matches the frame's 0.02, so at timeScale 1
				// FixedTouchDelta (which scales by Time.deltaTime over the touch's deltaTime)
				// leaves the drag as given.
				Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(f[0], f[1]), deltaPosition = new Vector2(f[2], f[3]), deltaTime = 0.02f } };
				Frame(control);
				Input.touches = new Touch[0];
			}
			else if (p[0] == "wait") for (int i = (int)Math.Round(float.Parse(p[1]) / 0.02f); i > 0; i--) Frame(control);
			else { Console.WriteLine("unknown event: " + e); continue; }

			// LoadScene empties the scene list, so a missing hud means a button loaded a scene. A
			// level such as "level3" is rebuilt, while any other scene, such as the main menu "1",
			// ends the run.
			if (GameObject.Find("hud") == null) {
				if (!SceneManager.GetActiveScene().name.StartsWith("level")) return;
				control = Level();
			}
			DriveScript v = control.vehicle;
			Transform cam = control.mainCamera.transform;
			Console.WriteLine(e + ": gear " + GameObject.Find("btn_transmission").GetComponent<Image>().sprite.name + ", gas " + v.gasInput + ", brake " + v.brakeInput
				+ ", timeScale " + Time.timeScale + ", audio " + (AudioListener.pause ? "paused" : "on") + ", camera " + (cam.gameObject.activeSelf ? "main" : "head")
				+ ", orbit pitch " + cam.eulerAngles.x + " yaw " + cam.eulerAngles.y + " distance " + control.mainCamera.GetComponent<cabCam>().distance.ToString("0.0")
				+ ", '" + control.timeText.text + "', controls " + (GameObject.Find("btn_gas").GetComponent<Button>().interactable ? "on" : "off"));
		}
	}

}
