/*
 * Runs one parking stop: while the player stays in this trigger, parkingImage fills over about one
 * second, then ActivateParking snaps every bus onto the zone, freezes its physics and switches to
 * the parking camera. The gate button sends three characters walking along splines;
 * PassengerEndPosition triggers count them in the shared PassengerCount, and at three the doors
 * close and DriveBusAgain, three seconds later, restores physics and the main camera, activates
 * the final position for the selected bus and destroys this zone.
 */
using UnityEngine;
using SWS;
using UnityEngine.UI;

public class ParkingPositionScript : MonoBehaviour {

	private bool isInParkingPosition;
	private bool isReadyTostartParking;

	public Image parkingImage;
	public GameObject MainCamera;
	public GameObject ParkingCamera;
	public GameObject[] Buses;
	public GameObject Characters;
	public GameObject OpenGateButton;

	/// <summary>
	/// Static so PassengerEndPosition can increment it; Start resets it to 0 for each new scene.
	/// </summary>
	public static int PassengerCount;
	private bool isPassengerIsInTheBus;

	public GameObject bus1FinalPosition;
	public GameObject bus2FinalPosition;
	public GameObject bus3FinalPosition;
	public GameObject bus4FinalPosition;
	public GameObject bus5FinalPosition;

	public GameObject[] busanim;
	void Start () 
	{
		PassengerCount = 0;

		isPassengerIsInTheBus = false;

		isInParkingPosition = false;
		isReadyTostartParking = false;
	}
	
	// Update is called once per frame
	void Update () 
	{

		// fillAmount rises by elapsed seconds, so about one second inside takes it from 0 to 1,
		// after which the else branch starts parking.
		if (isInParkingPosition && parkingImage.fillAmount<1 && !isReadyTostartParking) 
		{
			parkingImage.fillAmount +=Time.deltaTime;
		}
		else if(isInParkingPosition && !isReadyTostartParking)
		{
			// Runs once, because ActivateParking sets isReadyTostartParking and both branches
			// require it to be false.
			ActivateParking ();
		}

		// The flag set in closegateanim keeps this from firing again on later frames while the
		// count stays at 3.
		if(PassengerCount==3 && !isPassengerIsInTheBus)
		{
			closegateanim();
		}

	}

	void closegateanim()
	{
		foreach (GameObject anim in busanim) 
		{
			anim.GetComponent<Animator>().SetBool("close", true);
			anim.GetComponent<Animator>().SetBool("open", false);
		}
		isPassengerIsInTheBus = true;
		Invoke ("DriveBusAgain", 3.0f);
	}

	void DriveBusAgain()
	{
		foreach (GameObject anim in busanim) 
		{
			
			anim.GetComponent<Animator>().SetBool("open", false);
			anim.GetComponent<Animator>().SetBool("close", true);
		}
		MainCamera.SetActive (true);
		ParkingCamera.SetActive (false);

		foreach (GameObject bus in Buses) 
		{
			bus.GetComponent<Rigidbody>().isKinematic = false;
		}

		// Defaults to bus 1 when none was saved; values outside 1 to 5 activate no final position.
		int selectedBus = PlayerPrefs.GetInt ("SelectedBus", 1);

		if (selectedBus == 1) 
		{
			bus1FinalPosition.SetActive (true);
		} 
		else if (selectedBus == 2) 
		{
			bus2FinalPosition.SetActive (true);
		} 
		else if (selectedBus == 3) 
		{
			bus3FinalPosition.SetActive (true);
		} 
		else if (selectedBus == 4) 
		{
			bus4FinalPosition.SetActive (true);
		} 
		else if (selectedBus == 5) 
		{
			bus5FinalPosition.SetActive (true);
		} 

		// Removing the zone ends its Update, so the parking sequence cannot start again.
		Destroy (gameObject);
	}

	void ActivateParking()
	{
		parkingImage.fillAmount = 0;

		isReadyTostartParking = true;

		foreach (GameObject bus in Buses) 
		{
			// Keeps each bus's own height but moves it to the zone's x and z and rotation;
			// kinematic stops physics from moving it while passengers board.
			bus.transform.position = new Vector3(transform.position.x,bus.transform.position.y,transform.position.z);
			bus.transform.rotation = transform.rotation;
			bus.GetComponent<Rigidbody>().isKinematic = true;
		}

		MainCamera.SetActive (false);
		ParkingCamera.SetActive (true);
		OpenGateButton.SetActive (true);
		transform.GetChild (0).gameObject.SetActive (false);
	}

	public void DoorOpenButtonClicked()
	{

		foreach (GameObject anim in busanim) 
		{
			anim.GetComponent<Animator>().SetBool("open", true);
		}

		// Expects a direct child named Characters with at least three children, each carrying
		// splineMove and Animator.
		GameObject ch = transform.Find ("Characters").gameObject;

		print ("vv");
		ch.transform.GetChild (0).GetComponent<splineMove> ().enabled = true;
		ch.transform.GetChild (1).GetComponent<splineMove> ().enabled = true;
		ch.transform.GetChild (2).GetComponent<splineMove> ().enabled = true;

		ch.transform.GetChild (0).GetComponent<Animator>().SetBool("walk", true);
		ch.transform.GetChild (1).GetComponent<Animator>().SetBool("walk", true);
		ch.transform.GetChild (2).GetComponent<Animator>().SetBool("walk", true);

		OpenGateButton.SetActive (false);
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>() .tag.Equals("Player"))
		{
			isInParkingPosition  = true;
			parkingImage.gameObject.SetActive(true);

			print ("Enter" +isInParkingPosition);

		}
	}

	void OnTriggerExit(Collider other)
	{	
		if(other.GetComponent<Collider>() .tag.Equals("Player"))
		{
			isInParkingPosition = false;
			// Resets the fill so re-entering the zone starts the one-second wait from zero.
			parkingImage.fillAmount =0;
			parkingImage.gameObject.SetActive(false);
			print ("exit" +isInParkingPosition);

		}
	}

}
