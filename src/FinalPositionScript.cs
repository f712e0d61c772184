/*
 * Holds one static passenger counter that contacts at a final position raise.
 */
using UnityEngine;

public class FinalPositionScript : MonoBehaviour
{
	public static int PassengerCount;
}
