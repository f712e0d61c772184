/*
 * Keeps the game buttons hidden until the objective dialog's OK is pressed, which shows them,
 * marks the game started and plays the dialog's Close animations.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour
{
	public GameObject ObjectiveDialog;
	public GameObject[] Objanim;

	void Start ()
	{
		FindObjectOfType<GameplayScript>().HideGameButtons();
	}

	public void ShowObjectiveDialog()
	{
		ObjectiveDialog.SetActive (true);
	}
	public void HideObjectiveDialog()
	{
		foreach (GameObject anim in Objanim) 
		{
			anim.GetComponent<Animator>().SetBool("Close", true);
		}
	}

	public void OkButtonClicked()
	{
		FindObjectOfType<GameplayScript>().ShowGameButtons();
		GameplayScript.isGameStarted = true;
		HideObjectiveDialog ();
	}
	

}
