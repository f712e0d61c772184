/*
 * Counts each passenger-tagged object reaching this trigger in FinalPositionScript's passenger
 * count, then hides it so it cannot trigger again.
 */
using UnityEngine;

public class PassengerEndPositionFinalPosition : MonoBehaviour 
{
	
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<Collider>().tag.Equals("passengers"))
		{
			FinalPositionScript.PassengerCount++;
			other.gameObject.SetActive(false);
		}
	}
}
