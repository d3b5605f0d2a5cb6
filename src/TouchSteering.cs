using UnityEngine;

[System.Serializable]
public class TouchSteering : MonoBehaviour {

	public float radius = 100.0f;

	// True where a screen position falls on the wheel, which stands at its transform's screen position.
	public bool checkTouch (Vector2 position) {
		float dx = position.x - transform.position.x;
		float dy = position.y - transform.position.y;
		return dx * dx + dy * dy <= radius * radius;
	}

}
