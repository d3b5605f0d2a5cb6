/*
 * Empty component that Level puts on the truck as controlScript's trailerScript.
 */
using UnityEngine;

[System.Serializable]
public class attachTrailer : MonoBehaviour {

}
