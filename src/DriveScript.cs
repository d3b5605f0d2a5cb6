using UnityEngine;

[System.Serializable]
public class DriveScript : MonoBehaviour {

	// 1 forward, -1 reverse, 0 off; the pedals set both.
	public float gasInput = 0;
	public bool brakeInput = false;

}
