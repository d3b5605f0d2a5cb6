using UnityEngine;

[System.Serializable]
public class Parkingspace : MonoBehaviour {

	// The scene name of the level that finishing this one unlocks.
	public string nextLevelName;

}
