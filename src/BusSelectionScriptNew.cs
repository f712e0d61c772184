/*
 * Copies its totalLevels field into the totalLevels player pref on unlock.
 */
using UnityEngine;

public class BusSelectionScriptNew : MonoBehaviour
{
	public int totalLevels;

	public void UnLockEveryThing()
	{
		PlayerPrefs.SetInt ("totalLevels", totalLevels);
	}
}
