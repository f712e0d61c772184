/*
 * Holds one static flag, shared across scenes, that the Home button sets.
 */
using UnityEngine;

public class BGScript : MonoBehaviour
{
	public static bool BGG;
}
