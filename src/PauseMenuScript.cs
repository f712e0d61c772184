/*
 * Runs the in-game pause dialog and control options: pausing hides the game buttons, plays the
 * Show animation, freezes time shortly after and shows an ad, while resuming restores time at once
 * and deactivates the dialog after its Close animation. Control choices store Controls and
 * tiltEnabled in PlayerPrefs and swap the on-screen controls.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class PauseMenuScript : MonoBehaviour 
{
	public GameObject PauseDialog;
	public static bool isGamePaused;

	public GameObject[] pauseanim;

	public GameObject startEngin;

	public GameObject buttonschecked;
	public GameObject steeringchecked;
	public GameObject tiltchecked;
	public GameObject Steering;
	public GameObject LeftButton;
	public GameObject RightButton;

	int busNo;
	public static bool ok;

	void Start () 
	{
	}

	public void ShowPauseDailog()
	{
		PauseDialog.SetActive (true);

		foreach (GameObject anim in pauseanim) 
		{
			print ("pauseAnim");
			anim.GetComponent<Animator>().SetBool("Close",false);
			anim.GetComponent<Animator>().SetBool("Show",true);
		}

		// Cancels a dia still pending from a recent hide, which would otherwise deactivate the
		// dialog just reopened.
		CancelInvoke ("dia");
		// Waits 0.7 seconds before freezing time so the Show animation can play first, since
		// animators on scaled time stop at a time scale of 0.
		Invoke ("time", 0.7f);
	}

	public void time()
	{
		Time.timeScale=0;
	}

	public void HidePauseDialog()
	{
		// Cancels a pending freeze, so resuming within 0.7 seconds of pausing is not followed by
		// time stopping.
		CancelInvoke ("time");
		Time.timeScale=1;
		foreach (GameObject anim in pauseanim) 
		{
			anim.GetComponent<Animator>().SetBool("Close",true);
			anim.GetComponent<Animator>().SetBool("Show",false);
		}

		Invoke ("dia", 0.5f);
	}

	public void dia()
	{
		PauseDialog.SetActive (false);
	}

	public void PauseButtonClicked()
	{
		FindObjectOfType<GameplayScript>().HideGameButtons();
		isGamePaused = true;
		print ("PauseButtonClicked");
		ShowPauseDailog ();
		print (Time.timeScale);

		// Uses a Unity Ads ad when one is ready and falls back to the AdMob interstitial.
		if (Advertisement.IsReady()) 
		{
			Advertisement.Show ();
		} 
		else 
		{
			FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial ();
		}
	}

	public void ResumeButtonClicked()
	{
		FindObjectOfType<GameplayScript>().ShowGameButtons();
		GameplayScript.isGameStarted = true;

		isGamePaused = false;
		HidePauseDialog ();
		if(ok)
		{
			startEngin.SetActive(false);                       
		}
	}

	public void RestartButtonClicked()
	{
		isGamePaused = false;
		// Time.timeScale persists across scene loads, so it is reset here or the reloaded scene
		// would stay frozen.
		Time.timeScale=1;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void HomeButtonClicked()
	{
		isGamePaused = false;
		Time.timeScale=1;
		BGScript.BGG = true;
		Application.LoadLevel ("MainMenu");
	}

	public void ButtonsOptionClicked()
	{
		// Controls stores 1 for buttons, 2 for steering and 3 for tilt; only the tilt option sets
		// tiltEnabled to 1.
		PlayerPrefs.SetInt ("Controls", 1);
		PlayerPrefs.SetInt ("tiltEnabled", 0);

		buttonschecked.SetActive (true);
		steeringchecked.SetActive (false);
		tiltchecked.SetActive (false);

		LeftButton.SetActive (true);
		RightButton.SetActive (true);
		Steering.SetActive (false);
	}

	public void SteeringOptionClicked()
	{
		PlayerPrefs.SetInt ("Controls", 2);
		PlayerPrefs.SetInt ("tiltEnabled", 0);

		buttonschecked.SetActive (false);
		steeringchecked.SetActive (true);
		tiltchecked.SetActive (false);

		LeftButton.SetActive (false);
		RightButton.SetActive (false);
		Steering.SetActive (true);
	}

	public void TiltOptionClicked()
	{
		PlayerPrefs.SetInt ("Controls", 3);
		PlayerPrefs.SetInt ("tiltEnabled", 1);

		buttonschecked.SetActive (false);
		steeringchecked.SetActive (false);
		tiltchecked.SetActive (true);

		Steering.SetActive (false);
		LeftButton.SetActive (false);
		RightButton.SetActive (false);
	}

}
