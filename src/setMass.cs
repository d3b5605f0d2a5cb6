/*
 * Moves the Rigidbody's center of mass to a chosen transform's local position.
 */
using UnityEngine;

[System.Serializable]
public class setMass : MonoBehaviour {

	public Transform centerOfMass;

	public void Start () {
		gameObject.GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
	}

}
