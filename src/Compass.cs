/*
 * Turns an arrow each frame toward the current parking target: the spot's CheckPoint child when
 * its MainParker has one, otherwise the spot itself. The target is flattened to the arrow's
 * height, so only yaw is eased; then the local X angle is forced to rollvalue and Z to 0. Start
 * places the arrow and hides it, so Update runs only after something else activates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Compass : MonoBehaviour
{
	Vector3 t;	
	public Text distance;
	public float yOffset = 0.35f;
	public float rollvalue = 10;

	private float _distance = 1;
	private Transform parkingSpotTransform;

	void Start ()
	{
		transform.localPosition = new Vector3( 0.0f , yOffset , 1.885f );
		transform.localScale= Vector3.one*1.5f;
		gameObject.SetActive(false);
	}

	void Update ()
	{
		// Needs a GameManager with a current parking spot that carries MainParker, because the
		// chained lookups below read members without null checks.
		Transform reference =  GameManager.gameManager.currentParkingspot.transform;

		if(GameManager.gameManager.currentParkingspot.GetComponent<MainParker>().myCheckPoint!=null)
		{
			reference = GameManager.gameManager.currentParkingspot.GetComponent<MainParker>().myCheckPoint.transform;
		}

		Vector3 myTransform = new Vector3 (reference.position.x,reference.position.y+_distance/10f,reference.position.z);

		Vector3 position = reference.position;

		position.y =  transform.position.y; // remove the y axis value

		Quaternion rotation = Quaternion.LookRotation(position - transform.position); // if you need the rotation	
		
     	// A factor of 5 * deltaTime closes about 8% of the remaining angle per frame at 60 fps.
     	transform.rotation =  Quaternion.Slerp(transform.rotation, rotation, 5 * Time.deltaTime);

		transform.localEulerAngles = new Vector3 (rollvalue, transform.localEulerAngles.y, 0);

		// Setting the fixed local position again every frame keeps the arrow pinned in front of
		// its parent.
		transform.localPosition = new Vector3( 0.0f , yOffset , 1.885f );

		if (distance != null) 
		{
			_distance = Vector3.Distance ( GameManager.gameManager.myCar.transform.position , GameManager.gameManager.currentParkingspot.transform.position );

			if (UIManager.ui != null && UIManager.ui.distanceText != null) 
			{
				UIManager.ui.distanceText.text =string.Empty;
			}
		}

	}
}
