/*
 * Keeps a static game-started flag and shows or hides the group of game buttons.
 */
using UnityEngine;

public class GameplayScript : MonoBehaviour
{
	public static bool isGameStarted;

	public GameObject GameButtons;

	public void HideGameButtons()
	{
		GameButtons.SetActive (false);
	}

	public void ShowGameButtons()
	{
		GameButtons.SetActive (true);
	}
}
