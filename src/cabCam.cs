/*
 * Orbits the camera around a target with touch drags. Start reads yaw and pitch from the current
 * rotation and places the camera distance units behind the target. In each Update, every moving
 * touch that is not over UI or the steering wheel, and only at a time scale of 1, adds to yaw and
 * pitch, clamps pitch and repositions the camera. Distance creeps toward min or max by pitch, but
 * is applied only at the next touch move.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Camera-Control/Mouse Orbit")]
[System.Serializable]
public class cabCam : MonoBehaviour {

	public Transform target;
	public float distance = 6.0f;
	public float xSpeed = 20.0f;
	public float ySpeed = 20.0f;
	public int yMinLimit = 30;
	public int yMaxLimit = 90;
	
	private float x = 0.0f;
	private float y = 0.0f;
	
	public int min = 6;
	public int max = 8;

	private int xsign = 1;
	public TouchSteering steeringWheel;
	private Touch mobileTouch;

	public void Start () {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
		
		GetComponent<Transform>().rotation = rotation;
		GetComponent<Transform>().position = position;
	}


	public void Update () {
                Vector3 UpV = transform.TransformDirection(Vector3.up);
                Vector3 UpF = target.transform.TransformDirection(Vector3.up);
                // Drags are mirrored horizontally when the camera's up axis points away from the
                // target's up axis.
                if (Vector3.Dot(UpV, UpF) >= 0)
                        xsign = 1;
                else
                        xsign = -1;

		// Touche
    	foreach(Touch touch in Input.touches){
			// guiHit reads this field, so it must be set before the check.
			mobileTouch = touch;
			if (touch.phase == TouchPhase.Moved && !guiHit() && Time.timeScale == 1.0f)
            {
				Vector2 fixedDelta= FixedTouchDelta(touch);
	            // Example: a 10 pixel drag with xSpeed 20 turns yaw by 10 * 20 * 0.02 = 4 degrees.
	            x += xsign * fixedDelta.x * xSpeed * 0.02f;
	            y -= fixedDelta.y * ySpeed * 0.02f;

	            y = Mathf.Clamp(y, yMinLimit, yMaxLimit);

	            Quaternion rotation = Quaternion.Euler(y, x, 0);
	            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

	            GetComponent<Transform>().rotation = rotation;
	            GetComponent<Transform>().position = position;

	        }
    	}

        // Pitch at or below 60 pulls the camera out by 0.1 per frame, steeper pitch pulls it in;
        // from 6 to 8 takes 20 frames.
        if (y <= 60)
                distance += 0.1f;
        else
                distance -= 0.1f;


        distance = Mathf.Clamp(distance, min, max);
	}

	public virtual Vector2 FixedTouchDelta(Touch aTouch)
	{
		// Rescales the drag from the touch's own interval to this frame's, e.g. 0.016 / 0.032
		// halves a 20 pixel delta to 10; a zero, NaN or infinite ratio keeps the raw delta.
		float divider = Time.deltaTime / aTouch.deltaTime;
		if (divider == 0 || float.IsNaN(divider) || float.IsInfinity(divider))
			divider = 1;
		return aTouch.deltaPosition * divider;
	}

	public bool guiHit()
	{
		return EventSystem.current.IsPointerOverGameObject(mobileTouch.fingerId) || steeringWheel.checkTouch(mobileTouch.position);
	}
	

}
