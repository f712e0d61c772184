/*
 * Drives the main menu's panels and dialogs: it asks for a rating on every third launch until the
 * player likes the game, stores the chosen game mode in PlayerPrefs before opening level or
 * environment selection, and shows an ad with the exit dialog. Dialogs close by setting Animator
 * flags, and a delayed call to exit deactivates both dialogs afterwards.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;


public class MainMenuScriptNew : MonoBehaviour {

	public GameObject mainMenu;
	public GameObject LevelSelection;
	public GameObject BusSelection;
	public GameObject ModeSelection;
	public GameObject MainMenuButtons;
	public GameObject RateUsDialog;
	public GameObject ExitDialog;
	public GameObject[] Exitanim;
	public GameObject[] Objanim;

	void Start ()
	{
		Time.timeScale=1;
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

		RateUsDialog.SetActive (false);
		ExitDialog.SetActive (false);
		MainMenuButtons.SetActive (true);

		// On first launch the count is 1 and it is stored incremented, so launches 3, 6, 9 and so
		// on show the dialog while AlreadyRated is still 0.
		int rateCount = PlayerPrefs.GetInt ("ShowRateDialog", 1);
		int alreadyRated = PlayerPrefs.GetInt ("AlreadyRated");

		if (alreadyRated == 0 && rateCount % 3 == 0)
		{
			ShowRateDialog ();
		}

		rateCount++;

		PlayerPrefs.SetInt ("ShowRateDialog", rateCount);
	}
	
	public void FreeModeButtonClicked()
	{
		// Mode 0 skips level selection and loads environment selection directly, while modes 1 and
		// 2 below open the level panel.
		PlayerPrefs.SetInt ("ModeSelection", 0);
		Application.LoadLevel ("Environment Selection");
	}

	public void PlayButtonClicked()
	{
		
		ModeSelection.SetActive (true);
	}
	public void ImpossibleClick()
	{
		PlayerPrefs.SetInt ("ModeSelection", 1);
		// Modebutton runs after the mode is stored, so it can read the new value; FindObjectOfType
		// only returns active objects, so a LevelSelectionScript must already be active here.
		FindObjectOfType<LevelSelectionScript>().Modebutton();
		BusSelection.SetActive (false);
		mainMenu.SetActive (false);
		ModeSelection.SetActive (false);
		LevelSelection.SetActive (true);
	}
	public void OffroadClick()
	{
		PlayerPrefs.SetInt ("ModeSelection", 2);
		FindObjectOfType<LevelSelectionScript>().Modebutton();
		BusSelection.SetActive (false);
		mainMenu.SetActive (false);
		ModeSelection.SetActive (false);
		LevelSelection.SetActive (true);
	}

	public void ShowRateDialog()
	{
		MainMenuButtons.SetActive (false);
		RateUsDialog.SetActive (true);

	}

	public void LikeButtonClicked()
	{
		// Setting AlreadyRated to 1 stops the rating dialog from ever showing again on later
		// launches.
		PlayerPrefs.SetInt ("AlreadyRated", 1);

		RateUsDialog.SetActive (false);
		foreach (GameObject anim in Objanim)
			
			{
			anim.GetComponent<Animator>() .SetBool ("Close", true);
			}
		MainMenuButtons.SetActive (true);
		Application.OpenURL("market://details?id=com.lorbenex.impossibletracks.ultimatebussimulator");

	}

	public void LaterButtonClicked()
	{
		foreach (GameObject anim in Objanim)
		{
			anim.GetComponent<Animator>() .SetBool ("Close", true);
		}
		MainMenuButtons.SetActive (true);
		// Waits 1.5 seconds so the Close animations can play before exit deactivates the dialogs.
		Invoke ("exit", 1.5f);
	}
	
	public void ShowExitDialog()
	{
		// Cancels any exit still pending from a Later or No press, which would otherwise hide the
		// exit dialog just opened.
		CancelInvoke ("exit");
		// Uses a Unity Ads ad when one is ready and falls back to the AdMob interstitial.
		if (Advertisement.IsReady()) 
		{
			Advertisement.Show ();
		} 
		else 
		{
			FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial ();
		}
		
		foreach (GameObject anim in Exitanim)
		{
			anim.GetComponent<Animator>() .SetBool ("Show", true);
			// Show and Close are set as a pair so the animator leaves the closing state that
			// NoButtonClicked left behind.
			anim.GetComponent<Animator>() .SetBool ("Close", false);


		}
		MainMenuButtons.SetActive(false);

		ExitDialog.SetActive (true);


	}
	
	public void YesButtonClicked()
	{
		Application.Quit ();
	}
	
	public void NoButtonClicked()
	{
		foreach (GameObject anim in Exitanim)
		{
			anim.GetComponent<Animator>() .SetBool ("Close", true);
			anim.GetComponent<Animator>() .SetBool ("Show", false);
			


			}

		
		MainMenuButtons.SetActive(true);
		// Same delay as LaterButtonClicked: the dialog is deactivated only after its Close
		// animation has run.
		Invoke ("exit", 1.5f);
		
	}

	public void QuitButtonClicked()
	{

		ShowExitDialog ();
	}

	public void MoreAppsButtonClicked()
	{
		Application.OpenURL("market://search?q=pub:Sample Publisher Studio");
	}

	public void exit()
	{
		RateUsDialog.SetActive (false);
		ExitDialog.SetActive (false);
	
	}
}
