/*
 * Runs one taxi ride. When the car stands almost still inside a start trigger, it spawns the
 * current level's passenger and walks it through the door to the seat, then turns on the matching
 * end point. Stopping inside that end point walks the passenger back out and completes the
 * mission. While isCustomerIn is set, Update counts how long the speed stays outside 20–50 and,
 * past a random threshold, shows a complaint; if the car is too fast it also plays a scream. Water
 * triggers and hits on cars tagged FriendCar fail the mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarController : MonoBehaviour {

	RCC_CarControllerV3 rcc;
	public Transform passenger, doorPoint, seatPoint, startPoint;
	public Animator doorAnimator;
	/// <summary>
	/// Tag names compared against trigger and collision objects.
	/// </summary>
	string StartPoint = "StartPoint", EndPoint = "EndPoint", Water = "Water", FriendCar = "FriendCar";
	public string[] slowSpeedStrings, fastSpeedStrings;

	[HideInInspector]
	public bool isCustomerIn;

	/// <summary>
	/// Seconds spent with the speed out of range; reset to zero when the speed returns to 20–50 or
	/// a complaint fires.
	/// </summary>
	float speedTimer;
	public float thresholdTime;

	void Start () {
		rcc = GetComponent<RCC_CarControllerV3>();
		isCustomerIn = false;
		// The integer overload of Random.Range excludes its maximum, so the threshold is a whole
		// number from 6 to 9 seconds.
		thresholdTime = Random.Range(6, 10);
	}

	void Update () {

		if (isCustomerIn) {

			// Example: with a threshold of 7, holding speed 55 for just over 7 seconds fires a
			// fast-speed complaint; dropping to 30 at any point first resets the count.
			if (rcc.speed < 20 || rcc.speed > 50) {

				speedTimer = speedTimer + Time.deltaTime;
				if (speedTimer > thresholdTime) {

					speedTimer = 0;
					thresholdTime = Random.Range(6, 10);

					// State 1 shows the complaint text, and DisableText sets state 2 three seconds
					// later.
					GameController.instance.textAnimator.SetInteger("state", 1);

					if (rcc.speed < 20)
						GameController.instance.customerResponseText.text = slowSpeedStrings[Random.Range(0, slowSpeedStrings.Length)];

					else {

						GameController.instance.customerResponseText.text = fastSpeedStrings[Random.Range(0, fastSpeedStrings.Length)];

						// The first letter of the spawned passenger's name picks the scream.
						// passenger is assigned during boarding, before isCustomerIn turns true.
						if (passenger.name[0] == 'L') {
							SoundManager.instance.PlayOneShotClip(SoundManager.instance.femaleScreaming);
						} else if (passenger.name[0] == 'K') {
							SoundManager.instance.PlayOneShotClip(SoundManager.instance.kidScreaming);
						} else {
							SoundManager.instance.PlayOneShotClip(SoundManager.instance.maleScreaming);
						}
					}

					Invoke("DisableText", 3f);

				}

			} else
				speedTimer = 0;

		}

	}

	void DisableText () {

		GameController.instance.textAnimator.SetInteger("state", 2);

	}

	void OnTriggerEnter (Collider col) {

		if (col.CompareTag(Water)) {

			GameController.instance.MissionFail(EnumClass.FailCause.Water);
			FindObjectOfType<RCC_Camera>().enabled = false;

		}

	}

	void OnTriggerStay (Collider col) {

		if (col.CompareTag(StartPoint)) {

			// The trigger is deactivated at once, so later OnTriggerStay calls cannot start the
			// coroutine a second time.
			if (rcc.speed < 1) {
				col.gameObject.SetActive(false);
				col.GetComponent<MapMarker>().hide();
				StartCoroutine(MovePassengerToTaxi(col));
			}

		} else if (col.CompareTag(EndPoint)) {

			if (rcc.speed < 1) {
				col.gameObject.SetActive(false);
				col.GetComponent<MapMarker>().hide();
				StartCoroutine(MovePassengerOutOfTaxi());
			}

		}

	}

	void OnCollisionEnter (Collision col) {

		if (col.gameObject.CompareTag(FriendCar)) {

			GameController.instance.MissionFail(EnumClass.FailCause.Crash);

		}

	}

	IEnumerator MovePassengerToTaxi(Collider col){

		// The passenger prefab is chosen by the current level index.
		GameObject obj = Instantiate (GameController.instance.passengers [GameController.instance.currentLevel], startPoint.position, startPoint.rotation);
		passenger = obj.transform;
		passenger.parent = transform;
		passenger.LookAt(transform);

		GameController.instance.gameplayPanel.SetActive (false);
		passenger.gameObject.SetActive (true);

		// MoveTowards returns the exact target once it is within one step, so this equality check
		// ends the walk.
		while (passenger.position != doorPoint.position) {

			yield return new WaitForEndOfFrame ();
			passenger.position = Vector3.MoveTowards (passenger.position, doorPoint.position, 0.01f);

		}

		passenger.GetComponent<Animator> ().SetInteger ("state", 1);
		yield return new WaitForSeconds (0.5f);

		doorAnimator.SetBool ("open", true);
		yield return new WaitForSeconds (1.2f);

		while (passenger.position != seatPoint.position) {
			
			yield return new WaitForEndOfFrame ();
			passenger.position = Vector3.MoveTowards (passenger.position, seatPoint.position, 0.005f);

		}

		doorAnimator.SetBool ("open", false);
		passenger.gameObject.SetActive (false);

		// The drop-off point comes from the start trigger's ParkingPoint. It is enabled only after
		// seating, so drop-off cannot begin mid-boarding.
		col.GetComponent<ParkingPoint> ().endPoint.SetActive (true);
		GameController.instance.gameplayPanel.SetActive (true);

		isCustomerIn = true;

	}

	IEnumerator MovePassengerOutOfTaxi(){

		// Cleared first so no complaint fires while the passenger leaves.
		isCustomerIn = false;

		GameController.instance.gameplayPanel.SetActive (false);
		passenger.gameObject.SetActive (true);
		passenger.GetComponent<Animator> ().SetInteger ("state", 2);

		doorAnimator.SetBool ("open", true);

		// The mission counts as complete here; the walk-away that follows is only animation.
		GameController.instance.MissionComplete ();

		yield return new WaitForSeconds (2);

		while (passenger.position != doorPoint.position) {

			yield return new WaitForEndOfFrame ();
			passenger.position = Vector3.MoveTowards (passenger.position, doorPoint.position, 0.01f);

		}

		yield return new WaitForSeconds (1f);

		doorAnimator.SetBool ("open", false);

		yield return new WaitForSeconds (1f);
		passenger.GetComponent<Animator> ().SetInteger ("state", 0);

		while (passenger.position != startPoint.position) {

			yield return new WaitForEndOfFrame ();
			passenger.position = Vector3.MoveTowards (passenger.position, startPoint.position, 0.005f);

		}

		passenger.gameObject.SetActive (false);

	}

}
