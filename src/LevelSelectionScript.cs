/*
 * Shows only the level group for the stored mode: 1 impossible, 2 offroad, anything else neither.
 */
using UnityEngine;

public class LevelSelectionScript : MonoBehaviour
{
	public GameObject ImpossibleLevels;
	public GameObject OffroadLevels;

	public void Modebutton()
	{
		int mode = PlayerPrefs.GetInt ("ModeSelection");

		ImpossibleLevels.SetActive (mode == 1);
		OffroadLevels.SetActive (mode == 2);
	}
}
