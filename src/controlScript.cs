/*
 * Drives one level's HUD and outcome. UI buttons set DriveScript gas and brake input, toggle
 * reverse, switch cameras and pause. fireDone and fireFailed each end the level once, shared flags
 * blocking any later end. Both start waitTime, which after the HUD animation flips Time.timeScale
 * and may show an ad. A completed run unlocks the next level in PlayerPrefs, keeps the best time
 * and, when logged in, reports it with achievements.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Xml;
using System.IO;
using Prime31;
using UnityEngine.Advertisements;
using Boo.Lang;


[System.Serializable]
public class controlScript : MonoBehaviour {
	public DriveScript vehicle;
	public GameObject hudHolder;
	bool reverse = false;
	bool isPause = false;
	Image transmissionControl;
	Sprite forwardControl;

	public Sprite reverseControl;
	public Text timeText;

	public Camera mainCamera;
	public Camera headCamera;
	public Transform mirrors;
	public Transform mirrorsT;

	GameObject miniMapHolder;
	public attachTrailer trailerScript;

	GameObject [] controlBtns;

	public Parkingspace parkingScript;

	bool oneTimeDisplay = false;
	string leaderBoardID;
	int allTimes = 0;
	bool failed = false;
	bool finished = false;



	public void Start () {

		// Initialize interstitial ads
		if(AdMobAndroid.isInterstitialReady()) {
			
		}
		else {
			AdMobAndroid.requestInterstitial("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		}

		// Clears any time freeze or audio pause that a pause or level end in the previous scene
		// left behind.
		Time.timeScale = 1;
		AudioListener.pause = false;
		transmissionControl = GameObject.Find("btn_transmission").GetComponent<Image>();
		// The starting sprite is kept so transmissionControlClick can switch back to it.
		forwardControl = transmissionControl.sprite;
		controlBtns = GameObject.FindGameObjectsWithTag ("controlButton");
		miniMapHolder = GameObject.Find("levelCanvas/Minimap");

		if (GameVars.isLoggedIn) {

			// Finds the level element whose id equals the scene name and keeps its text as the
			// leaderboard ID; without a match it stays null.
			TextAsset levelData = (TextAsset)Resources.Load("levelData");
			
			if(levelData != null ){
				XmlTextReader reader = new XmlTextReader(new StringReader(levelData.text));
				
				while (reader.Read())
				{
					if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "level")) {
						if(reader.GetAttribute("id") == SceneManager.GetActiveScene().name){
							this.leaderBoardID = reader.ReadElementString();
						}

					}
				}
			}
		}



		// Only these two levels open with the message panel, which closeMessage hides.
		if (SceneManager.GetActiveScene().name == "level1") {
			hudHolder.GetComponent<Animation>().Play("textDown");
		}
		else if(SceneManager.GetActiveScene().name == "level15"){
			hudHolder.GetComponent<Animation>().Play("textDown");
		}
	}

	public void transmissionControlClick () {
		if (reverse == false) {
						reverse = true;
						transmissionControl.sprite = reverseControl;
				} else {
						reverse = false;
						transmissionControl.sprite = forwardControl;
				}

	}

	public void gasPedalDown () {
		// The reverse toggle only picks the sign of gas input; it changes nothing while the pedal
		// is already held.
		if (reverse == true) {
			vehicle.gasInput = -1;
		} else {
			vehicle.gasInput = 1;
		}
		 	
	}

	public void gasPedalUp () {

		vehicle.gasInput = 0;

	}

	public void brakePedalDown () {
		// Braking also cancels gas; releasing the brake does not restore it.
		vehicle.brakeInput = true;
		vehicle.gasInput = 0;
	}

	public void brakePedalUp () {

			vehicle.brakeInput = false;
	}

	public void pauseBtn () {
		AudioListener.pause = true;
		foreach (GameObject control in controlBtns) {
			control.GetComponent<Button>().interactable=false;
		}
		hudHolder.GetComponent<Animation>().Play("pauseUpAnimation");
		// Time freezes only after the pause animation ends, when waitTime flips the time scale.
		StartCoroutine (waitTime (hudHolder.GetComponent<Animation>().clip.length, false, false));
	}
	
	public void pauseResumeBtn () {
		AudioListener.pause = false;
		// A pause still waiting for its animation is stopped instead, so it can't freeze time later.
		if (isPause) {
			StopAllCoroutines ();
			isPause = false;
		} else {
			// Here the pause has completed, so this flip restores time.
			StartCoroutine (waitTime (0, false, false));
		}
		hudHolder.GetComponent<Animation>().Play("pauseDownAnimation");

		foreach (GameObject control in controlBtns) {
			control.GetComponent<Button>().interactable=true;
		}
	}

	public void closeMessage () {
		hudHolder.GetComponent<Animation>().Play("textUp");
	}

	public void restartBtn () {
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void mainBtn () {
		// Build index 1 is loaded by index, not name.
		SceneManager.LoadScene(1);
	}

	public void fireDone () {

		if (!failed &&!finished) {

			finished = true;

			Destroy(miniMapHolder);

			hudHolder.GetComponent<Animation>().Play("doneUpAnimation");
			Destroy (mainCamera.GetComponent<cameraRotation>());
			Destroy (headCamera.GetComponent<cameraRotation>());
			StartCoroutine (waitTime (hudHolder.GetComponent<Animation>().clip.length, false, true));
			AudioListener.pause = true;
			foreach (GameObject control in controlBtns) {
				control.GetComponent<Button>().interactable=false;
			}
			
			
			
			// A next level is unlocked when the key named after it is 1; handleShowResult sets the
			// same key.
			PlayerPrefs.SetInt(parkingScript.nextLevelName, 1);
			
			float myTime = Time.timeSinceLevelLoad;
			
			// Best time is whole seconds, 0 meaning none. Example: stored 0 and 47.8 s stores 47;
			// a later 40.2 s replaces it with 40, but 47.5 s keeps 47.
			if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name+"_time", 0) == 0) {
				PlayerPrefs.SetInt(SceneManager.GetActiveScene().name+"_time", (int)myTime);
			}
			
			if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name+"_time", 0) > myTime) {
				PlayerPrefs.SetInt(SceneManager.GetActiveScene().name+"_time", (int)myTime);
			}
			timeText.text="Best Time: "+PlayerPrefs.GetInt(SceneManager.GetActiveScene().name+"_time")+" sec";

			if (GameVars.isLoggedIn) {
				
				// The stored best time is reported, not this run's time.
				Social.ReportScore (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name+"_time"), this.leaderBoardID, OnSubmitScore);
				
				
				if (SceneManager.GetActiveScene().name == "level1") {
					Social.ReportProgress( "YOUR_ACHIEVEMENT_ID_LEVEL1", 100.0f, OnSubmitAchievement);
				}
				else if (SceneManager.GetActiveScene().name == "level3") {			
					Social.ReportProgress( "YOUR_ACHIEVEMENT_ID_LEVEL3", 100.0f, OnSubmitAchievement);
				}
				else if (SceneManager.GetActiveScene().name == "level5") {			
					Social.ReportProgress( "YOUR_ACHIEVEMENT_ID_LEVEL5", 100.0f, OnSubmitAchievement);
				}
				else if (SceneManager.GetActiveScene().name == "level10") {			
					Social.ReportProgress( "YOUR_ACHIEVEMENT_ID_LEVEL10", 100.0f, OnSubmitAchievement);
				}
				else if (SceneManager.GetActiveScene().name == "level15") {			
					Social.ReportProgress( "YOUR_ACHIEVEMENT_ID_LEVEL15", 100.0f, OnSubmitAchievement);
				}

				
			}
		}
	}

	public void nextBtn () {
		SceneManager.LoadScene(parkingScript.nextLevelName);
	}

	public void cameraBtn () {
		// Mirrors show only with the head camera.
		if (mainCamera.gameObject.activeSelf) {
			mainCamera.gameObject.SetActive (false);
			headCamera.gameObject.SetActive (true);
			mirrors.gameObject.SetActive (true);
			mirrorsT.gameObject.SetActive (true);

		}
		else {
			mirrors.gameObject.SetActive (false);
			mirrorsT.gameObject.SetActive (false);
			headCamera.gameObject.SetActive (false);
			mainCamera.gameObject.SetActive (true);
		}
	}

	public void fireFailed () {
		if (!finished && !failed) {
			
			Destroy(miniMapHolder);
			
			hudHolder.GetComponent<Animation>().Play("failedUpAnimation");
			failed = true;
			Destroy (mainCamera.GetComponent<cameraRotation>());
			Destroy (headCamera.GetComponent<cameraRotation>());
			StartCoroutine (waitTime (hudHolder.GetComponent<Animation>().clip.length, true, false));
			AudioListener.pause = true;
			foreach (GameObject control in controlBtns) {
				control.GetComponent<Button>().interactable=false;
			}
		}
	} 
	
	/// <summary>
	/// isPause lets one wait run at a time; another call started during it ends at once. The scale
	/// is flipped, not set, so the same routine both pauses and resumes. The parameters hide the
	/// fields of the same names.
	/// </summary>
	IEnumerator waitTime (float time, bool failed, bool finished) {
		if (!isPause) {
			isPause = true;
			yield return new WaitForSeconds(time);
			if (Time.timeScale == 0) {
				Time.timeScale = 1;
			} 
			else {
				Time.timeScale = 0;
			}

			// Display Ads
			if (failed) {

				if (!oneTimeDisplay){
					
					// Failures count up to 2, so the ad plays on every third failure and the count
					// resets. oneTimeDisplay limits ads to one per loaded scene.
					if (GameVars.timesFailed > 1) {
						
						// Ad for failed
						Advertisement.Show();
						GameVars.timesFailed = 0;
						
					}
					else {
						GameVars.timesFailed++;
					}
					
					oneTimeDisplay = true;
				}
			}
			// Display ad for finished
			else {
				if (finished) {
					if (!oneTimeDisplay){
						AdMobAndroid.displayInterstitial();
						oneTimeDisplay = true;
					}
				}
			}
			
			

		// Cleared only after the flip, so pauseResumeBtn during the wait stops the routine
		// instead.
		isPause = false;
		}
	}

	// Rewarded Video ads to skip one level
	public void skipBtn () {
				ShowOptions options = new ShowOptions();
				options.resultCallback = handleShowResult;
				Advertisement.Show("rewardedVideo", options);
	}
	
	private void handleShowResult(ShowResult result){
				// Only a fully watched video unlocks and loads the next level; a skipped or failed
				// one does nothing.
				if (result == ShowResult.Finished) {

					PlayerPrefs.SetInt(parkingScript.nextLevelName, 1);
					SceneManager.LoadScene(parkingScript.nextLevelName);
				}
	}

	/// <summary>
	/// Score and achievement results are ignored.
	/// </summary>
	public void OnSubmitScore(bool result){

	}
	
	public void OnSubmitAchievement(bool result){

	}


}
