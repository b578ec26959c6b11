/*
 * Each frame, once the left mouse button has been pressed, this turns mouse drag into yaw and
 * pitch angles and eases that drag toward zero when there are no touches or the button is
 * released. It then either orbits this transform around the target at a smoothly approached
 * distance, or, in platform mode, spins the platform about its vertical axis instead. It also
 * keeps center's yaw matched to rotationCenter. Start caches the starting local pose, and ResetPos
 * restores that pose and reruns Start.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour {

	public Transform target;
    public Transform garageBaseObject;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	
	private Rigidbody rigidbody;
	
	/// <summary>
	/// Accumulated yaw (x) and pitch (y) in degrees; y is clamped by ClampAngle every frame, x is
	/// left unbounded.
	/// </summary>
	float x  = 0.0f;
	float y  = 0.0f;

	public bool canRotate;
	/// <summary>
	/// Persists between frames, so rotation keeps coming from the last drag sample after the mouse
	/// stops moving, until the easing below shrinks it.
	/// </summary>
	Vector3 delta = Vector3.zero;
	
	Vector3 lastPos = Vector3.zero;

	Quaternion rotation;

	public Transform center;
	public Transform rotationCenter;

	public bool rotatePlatform;
	public Transform platform;
	Vector3 negDistance;
	Vector3 position;

	Vector3 originalPos,originalRot;
	
	// Use this for initialization
	void Start () 
	{
			// Begins at the full distance behind the target; Update lerps it toward -distance, so
			// a later change to distance is approached gradually rather than jumped to.
			negDistance = new Vector3 (0.0f, 0.0f, -distance);
			rigidbody = GetComponent<Rigidbody> ();

			if (rigidbody != null)
				rigidbody.freezeRotation = true;

			originalPos = transform.localPosition;
			originalRot = transform.localEulerAngles;
	}

     void Update()
    {
        // Nothing, including the center alignment, runs until VehicleCharacterSettings.instance
        // exists.
        if (!VehicleCharacterSettings.instance)
            return;

		if (center != null) {

			center.eulerAngles = new Vector3(0f,rotationCenter.eulerAngles.y, 0f);
		}



		// canRotate latches true on the first press and is not cleared anywhere in this class.
		if (!canRotate && Input.GetMouseButtonDown (0)) {
			canRotate = true;
		}
		 if (canRotate) {
			
			if (Input.GetMouseButtonDown (0)) {
				lastPos = Input.mousePosition;
			}else if (Input.GetMouseButton (0)) {

				// Drags in the bottom fifth of the screen are ignored and delta keeps its previous
				// value; for example, with a height of 1000 (integer division gives 200),
				// mousePosition.y must exceed 200.
				if (Input.mousePosition.y > Screen.height / 5) {

					delta = (Input.mousePosition - lastPos) * 2;
					lastPos = Input.mousePosition;
				}

			}
			
			float limitdelta =delta.x;
			
			// Only horizontal drag is limited, to ±30 per sample; vertical drag is not clamped.
			limitdelta = Mathf.Clamp (delta.x, -30, 30);
			
			
			
			delta = new Vector3 (limitdelta, delta.y, delta.z);
			
			
			if (Input.touchCount == 0 || Input.GetMouseButtonUp (0)) {
				
				// The lerp factor is 0.1 × deltaTime, so at 60 fps it is about 0.0017, and delta
				// loses only about 0.17% per frame.
				delta.x = Mathf.Lerp (delta.x, 0, 0.1f * Time.deltaTime);
				delta.y = Mathf.Lerp (delta.y, 0, 0.1f * Time.deltaTime);
			}
			
			
			// Yaw turns at 6 × delta.x degrees per second and pitch at 3 × delta.y, with pitch
			// inverted; for example, delta.x of 30 at a deltaTime of 0.02 adds 3.6 degrees.
			x += delta.x * Time.deltaTime*6;
			y -= delta.y *Time.deltaTime*3;

			
			
			y = ClampAngle (y, yMinLimit, yMaxLimit);


			rotation = Quaternion.Euler (y, x, 0);

				negDistance = Vector3.Lerp (negDistance, new Vector3 (0.0f, 0.0f, -distance), 2 * Time.deltaTime);

			// The offset is rotated by the orbit and then placed relative to the target's world
			// position.
			position = rotation * negDistance + target.position;

			

			if (!rotatePlatform){			
			transform.rotation =  rotation;
				transform.position = position;
			} else {

			// The platform first takes the full orbit rotation and is then reduced to its negated
			// yaw only, so pitch is dropped and it turns opposite to the drag.
			platform.rotation = rotation;
			
			platform.eulerAngles = new Vector3(0f, -platform.eulerAngles.y , 0f);
			}
		}
	}

	public void ResetPos(){

		transform.localPosition = originalPos;
		transform.localEulerAngles = originalRot;
		// Rerunning Start resets negDistance to the full distance and reapplies the rigidbody
		// freeze; originalPos and originalRot are re-read from the pose just restored.
		Start ();
	}
	/// <summary>
	/// Wraps the angle by 360 at most once if it lies beyond ±360, then clamps it; for example, 370
	/// becomes 10, which stays 10 within -20..80.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
