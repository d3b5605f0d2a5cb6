/*
 * Empty component that Level adds to both the main and the head camera objects.
 */
using UnityEngine;

[System.Serializable]
public class cameraRotation : MonoBehaviour {

}
