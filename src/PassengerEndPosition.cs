/*
 * Counts each passenger-tagged object that reaches this trigger toward the parking count of three,
 * hides it and shows cha instead.
 */
using UnityEngine;

public class PassengerEndPosition : MonoBehaviour 
{
	public GameObject cha;
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("passengers"))
		{
			ParkingPositionScript.PassengerCount++;
			other.gameObject.SetActive(false);
			cha.SetActive(true);
		}
	}
}
