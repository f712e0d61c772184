/*
 * Drives the Scene through the same Click, Wait and Contact calls as the example host. Results are
 * checked through object activity, Animator flags, player prefs and the text written to the
 * console. Each test gets a new instance, whose constructor wipes the prefs file, captures console
 * output and launches a scene with one frame. Launch can be called again to act as a later start
 * of the game, since prefs survive it. Static fields of the scripts are not reset between tests,
 * so some tests set them first or compare against a starting value.
 */
using System;
using System.IO;
using System.Linq;
using CompleteProject;
using SWS;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The engine's state (time, player prefs, the scene) is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Accumulates across every launch in one test, so Contains checks also see messages from
	/// earlier launches.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	Scene scene;

	public GameTests()
	{
		// Runs first so that each test starts with no prefs and every launch counter begins at
		// zero.
		PlayerPrefs.DeleteAll();
		// Debug.Log writes to Console, so every log the engine and scripts make lands in the
		// output.
		Console.SetOut(output);
		Launch();
	}

	void Launch()
	{
		scene = new Scene();
		scene.Wait(Scene.FrameTime);
	}

	/// <summary>
	/// Reads activeSelf, not activeInHierarchy, so an object under an inactive parent can still
	/// count as active here.
	/// </summary>
	bool Active(string name) => scene[name].activeSelf;
	/// <summary>
	/// A flag that was never set reads false.
	/// </summary>
	bool Flag(string name, string flag) => scene[name].GetComponent<Animator>().GetBool(flag);

	[Fact]
	public void MenuLaunchSetsUpAdsAndShowsTheRateDialogEveryThirdLaunch()
	{
		// Logged by the launch in the constructor.
		Assert.Contains("Advertisement.Initialize", output.ToString());
		Assert.True(Active("MainMenuButtons"));
		Assert.False(Active("RateUsDialog") || Active("ExitDialog"));
		// The constructor's launch was the first; this one and the next make three, and only the
		// third shows the dialog, with ShowRateDialog then reading 4.
		Launch();
		Assert.False(Active("RateUsDialog"));
		Launch();
		Assert.True(Active("RateUsDialog"));
		Assert.False(Active("MainMenuButtons"));
		Assert.Equal(4, PlayerPrefs.GetInt("ShowRateDialog"));
	}

	[Fact]
	public void RateDialogIsNotShownOnceRated()
	{
		PlayerPrefs.SetInt("AlreadyRated", 1);
		// A counter of 3 brings the dialog up on the next launch, as the next test shows, so
		// AlreadyRated must win over it.
		PlayerPrefs.SetInt("ShowRateDialog", 3);
		Launch();
		Assert.False(Active("RateUsDialog"));
	}

	[Fact]
	public void RateDialogLikeOpensTheStoreAndLaterClosesIt()
	{
		PlayerPrefs.SetInt("ShowRateDialog", 3);
		Launch();
		scene.Click("LaterButtonClicked");
		Assert.True(Flag("RateUsDialog", "Close"));
		// Close is flagged at once, but the dialog is hidden later: it is still active after 70
		// frames and gone by 80.
		scene.Wait(1.4f);
		Assert.True(Active("RateUsDialog"));
		scene.Wait(0.2f);
		Assert.False(Active("RateUsDialog"));
		scene.Click("LikeButtonClicked");
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
		Assert.Contains("Application.OpenURL: market://details?id=", output.ToString());
	}

	[Fact]
	public void PlayShowsModesAndFreeModeLoadsEnvironmentSelection()
	{
		scene.Click("PlayButtonClicked");
		Assert.True(Active("ModeSelection"));
		// Storing 2 first shows that free mode resets the mode to 0 rather than leaving it alone.
		PlayerPrefs.SetInt("ModeSelection", 2);
		scene.Click("FreeModeButtonClicked");
		Assert.Equal(0, PlayerPrefs.GetInt("ModeSelection"));
		Assert.Contains("Application.LoadLevel: Environment Selection", output.ToString());
	}

	[Fact]
	public void ImpossibleAndOffroadShowTheirOwnLevels()
	{
		scene.Click("PlayButtonClicked");
		// Impossible stores mode 1 and Offroad mode 2, the values LevelSelectionScript.Modebutton
		// maps to the two level groups.
		scene.Click("ImpossibleClick");
		Assert.Equal(1, PlayerPrefs.GetInt("ModeSelection"));
		Assert.True(Active("LevelSelection") && Active("ImpossibleLevels"));
		Assert.False(Active("OffroadLevels") || Active("MainMenu") || Active("BusSelection") || Active("ModeSelection"));
		scene.Click("OffroadClick");
		Assert.Equal(2, PlayerPrefs.GetInt("ModeSelection"));
		Assert.True(Active("OffroadLevels"));
		Assert.False(Active("ImpossibleLevels"));
	}

	[Fact]
	public void LevelButtonStoresTheLevelAndLoadsIt()
	{
		// Index 4 stores CurrentLevel 5, one more than the number that Click parses.
		scene.Click("LevelButtonClicked", "4");
		Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.True(scene["buttonclick"].GetComponent<AudioSource>().isPlaying);
		Assert.True(scene["Loading"].GetComponent<Image>().enabled);
		Assert.Contains("Application.LoadLevel: Environment Selection", output.ToString());
		scene.Click("BackButtonClicked");
		Assert.Contains("Application.LoadLevel: MainMenu", output.ToString());
	}

	[Fact]
	public void QuitShowsTheInterstitialAndTheExitDialog()
	{
		scene.Click("QuitButtonClicked");
		Assert.Contains("GoogleMobileAds: interstitial requested", output.ToString());
		Assert.True(Active("ExitDialog") && Flag("ExitDialog", "Show"));
		Assert.False(Active("MainMenuButtons"));
		scene.Click("NoButtonClicked");
		Assert.True(Flag("ExitDialog", "Close") && Active("MainMenuButtons"));
		// After No, the dialog is gone within 1.6 s.
		scene.Wait(1.6f);
		Assert.False(Active("ExitDialog"));
		scene.Click("QuitButtonClicked");
		scene.Click("NoButtonClicked");
		scene.Wait(0.5f);
		// Reopening within that delay must keep the dialog up: 1.7 s after the second No, it is
		// still active.
		scene.Click("QuitButtonClicked");
		scene.Wait(1.2f);
		Assert.True(Active("ExitDialog"));
		scene.Click("YesButtonClicked");
		Assert.Contains("Application.Quit", output.ToString());
	}

	[Fact]
	public void MoreAppsOpensThePublishersPage()
	{
		scene.Click("MoreAppsButtonClicked");
		Assert.Contains("Application.OpenURL: market://search?q=pub:", output.ToString());
	}

	[Fact]
	public void MenuBackgroundShowsOneImageAtATimeEverySixSeconds()
	{
		string[] images = { "img1", "img2", "img3", "img4" };
		Assert.Equal(new[] { true, false, false, false }, images.Select(Active));
		// 6.1 s is 305 frames, just past the six-second switch.
		scene.Wait(6.1f);
		Assert.Equal(new[] { false, true, false, false }, images.Select(Active));
	}

	[Fact]
	public void MenuCameraEasesTowardItsNewMount()
	{
		scene.Click("setMount", "Mount2");
		// Five frames in, x lies strictly between Mount1's 0 and Mount2's 10, so the camera moves
		// partway rather than jumping.
		scene.Wait(0.1f);
		float x = scene["MenuCamera"].transform.position.x;
		Assert.InRange(x, 1, 9);
		scene.Wait(2);
		// Two seconds later it is within 0.01 of Mount2's x.
		Assert.InRange(scene["MenuCamera"].transform.position.x, 9.99f, 10);
	}

	[Fact]
	public void ObjectiveOkStartsTheGame()
	{
		// The flag is static and may be left set by an earlier test, so it is cleared first.
		GameplayScript.isGameStarted = false;
		// GameButtons was created active, so something run at launch hid it.
		Assert.False(Active("GameButtons"));
		scene.Click("OkButtonClicked");
		Assert.True(Active("GameButtons") && GameplayScript.isGameStarted);
		Assert.True(Flag("ObjectiveDialog", "Close"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestartHomeLeaveIt()
	{
		scene.Click("OkButtonClicked");
		scene.Click("PauseButtonClicked");
		Assert.Contains("GoogleMobileAds: interstitial requested", output.ToString());
		Assert.True(Active("PauseDialog") && PauseMenuScript.isGamePaused);
		Assert.False(Active("GameButtons"));
		// Time stops between 30 and 40 frames after the pause, not at once.
		scene.Wait(0.6f);
		Assert.Equal(1, Time.timeScale);
		scene.Wait(0.2f);
		Assert.Equal(0, Time.timeScale);
		scene.Click("ResumeButtonClicked");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Active("GameButtons") && Flag("PauseDialog", "Close"));
		scene.Wait(0.6f);
		Assert.False(Active("PauseDialog"));
		scene.Click("PauseButtonClicked");
		scene.Wait(0.3f);
		// Resuming before the stop lands must cancel it: 0.6 s later, time still runs.
		scene.Click("ResumeButtonClicked");
		scene.Wait(0.6f);
		Assert.Equal(1, Time.timeScale);
		scene.Click("PauseButtonClicked");
		// While timeScale is 0, Frame adds nothing to Time.time, so invokes due on scaled time
		// wait too.
		scene.Wait(0.8f);
		scene.Click("ResumeButtonClicked");
		scene.Wait(0.2f);
		scene.Click("PauseButtonClicked");
		scene.Wait(0.6f);
		Assert.True(Active("PauseDialog"));
		scene.Click("RestartButtonClicked");
		// Restart reloads the current level, which Application.loadedLevel fixes at 0.
		Assert.Contains("Application.LoadLevel: 0", output.ToString());
		scene.Click("HomeButtonClicked");
		Assert.True(BGScript.BGG);
		Assert.Contains("Application.LoadLevel: MainMenu", output.ToString());
	}

	[Fact]
	public void ControlOptionsStoreTheChoiceAndSwitchTheControls()
	{
		scene.Click("SteeringOptionClicked");
		// Steering is stored as Controls 2; the buttons option stores 1 and also clears
		// tiltEnabled.
		Assert.Equal(2, PlayerPrefs.GetInt("Controls"));
		Assert.True(Active("Steering") && Active("SteeringChecked"));
		Assert.False(Active("LeftButton") || Active("RightButton") || Active("ButtonsChecked"));
		scene.Click("TiltOptionClicked");
		Assert.Equal(1, PlayerPrefs.GetInt("tiltEnabled"));
		Assert.False(Active("Steering") || Active("LeftButton"));
		scene.Click("ButtonsOptionClicked");
		Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("Controls"), PlayerPrefs.GetInt("tiltEnabled") });
		Assert.True(Active("LeftButton") && Active("RightButton"));
	}

	void Park()
	{
		scene.Contact("BusStop", "Bus", true);
		// 1.1 s, or 55 frames, is enough for the gauge to fill and the bus to park.
		scene.Wait(1.1f);
	}

	[Fact]
	public void BusInTheStopFillsTheGaugeAndParks()
	{
		scene.Contact("BusStop", "Bus", true);
		scene.Wait(0.5f);
		// Half a second into the contact the gauge is about half full, so it fills in about one
		// second.
		Assert.InRange(scene["ParkingImage"].GetComponent<Image>().fillAmount, 0.45f, 0.55f);
		scene.Wait(0.6f);
		var bus = scene["Bus"].transform;
		// The bus is moved onto the stop's x and z, 40 and 25.
		Assert.Equal((40f, 25f), (bus.position.x, bus.position.z));
		Assert.Equal(scene["BusStop"].transform.rotation, bus.rotation);
		Assert.True(scene["Bus"].GetComponent<Rigidbody>().isKinematic);
		Assert.True(Active("ParkingCamera") && Active("OpenGateButton"));
		Assert.False(Active("MainCamera") || Active("Marker"));
	}

	[Fact]
	public void LeavingTheStopBeforeTheGaugeFillsResetsIt()
	{
		scene.Contact("BusStop", "Bus", true);
		scene.Wait(0.5f);
		scene.Contact("BusStop", "Bus", false);
		// Leaving resets the gauge to 0 and hides it at once.
		Assert.Equal(0, scene["ParkingImage"].GetComponent<Image>().fillAmount);
		Assert.False(Active("ParkingImage"));
		scene.Wait(1);
		// Nothing parks later, even after another second.
		Assert.False(scene["Bus"].GetComponent<Rigidbody>().isKinematic);
	}

	void Board()
	{
		Park();
		scene.Click("DoorOpenButtonClicked");
		for (int i = 1; i <= 3; i++)
			scene.Contact("EndPosition" + i, "Passenger" + i, true);
	}

	[Fact]
	public void ThreePassengersBoardAndTheBusDrivesOn()
	{
		Board();
		Assert.True(scene["Passenger2"].GetComponent<splineMove>().enabled && Flag("Passenger2", "walk"));
		Assert.True(Flag("Bus", "open"));
		Assert.False(Active("OpenGateButton"));
		Assert.Equal(3, ParkingPositionScript.PassengerCount);
		Assert.True(!Active("Passenger3") && Active("Seated3"));
		// The door closes within 5 frames of boarding.
		scene.Wait(0.1f);
		Assert.True(Flag("Bus", "close"));
		scene.Wait(2.8f);
		Assert.True(Active("ParkingCamera"));
		scene.Wait(0.2f);
		// The cameras switch back between 2.9 and 3.1 s after boarding.
		Assert.True(Active("MainCamera") && Active("FinalPosition1"));
		Assert.False(Active("ParkingCamera") || scene["Bus"].GetComponent<Rigidbody>().isKinematic);
		// Find returns null because the stop has been destroyed and removed from the engine's
		// object list.
		Assert.Null(GameObject.Find("BusStop"));
	}

	[Fact]
	public void TheSelectedBusDecidesTheFinalPosition()
	{
		// With bus 3 selected, FinalPosition3 is shown instead of the default first one.
		PlayerPrefs.SetInt("SelectedBus", 3);
		Board();
		scene.Wait(3.2f);
		Assert.True(Active("FinalPosition3"));
		Assert.False(Active("FinalPosition1"));
	}

	[Fact]
	public void OnlyPassengersCountAtTheBus()
	{
		Park();
		// The bus is tagged Player, not passengers, so this contact must leave the count and the
		// seat alone.
		scene.Contact("EndPosition1", "Bus", true);
		Assert.Equal(0, ParkingPositionScript.PassengerCount);
		Assert.False(Active("Seated1"));
	}

	[Fact]
	public void PassengersReachingTheFinalPositionAreCounted()
	{
		Board();
		scene.Wait(3.2f);
		// The counter is static, so the check is relative to its value before the contact.
		int before = FinalPositionScript.PassengerCount;
		scene.Contact("FinalPosition1", "Seated1", true);
		Assert.Equal(before + 1, FinalPositionScript.PassengerCount);
		Assert.False(Active("Seated1"));
	}

	[Fact]
	public void PurchasesAreAnsweredUnpaidUntilAnUnlockAllCompletes()
	{
		// The store declines every InitiatePurchase, so each buy ends in OnPurchaseFailed.
		scene.Click("BuyConsumable");
		scene.Click("BuyNonConsumable");
		scene.Click("BuySubscription");
		scene.Click("RestorePurchases");
		string printed = output.ToString();
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'consumable'", printed);
		Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Purchaser.kProductIDNonConsumable + "'", printed);
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.unity3d.subscription.original'", printed);
		// Restoring is answered only on Apple platforms, and Application.platform is fixed to
		// Android.
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", printed);
		Assert.Equal(0, PlayerPrefs.GetInt("InAppDone"));

		// Finds the Purchaser on the first active object that carries one.
		var purchaser = UnityEngine.Object.FindObjectOfType<Purchaser>();
		purchaser.ProcessPurchase(Bought(Purchaser.kProductIDConsumable));
		// The default of 1 tells an unset key apart from a written one, so this checks that the
		// consumable wrote nothing.
		Assert.Equal(1, PlayerPrefs.GetInt("totalLevels", 1));
		purchaser.ProcessPurchase(Bought(Purchaser.kProductIDNonConsumable));
		Assert.Equal(20, PlayerPrefs.GetInt("totalLevels", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("InAppDone"));
	}

	/// <summary>
	/// Only the product id is set; storeSpecificId stays null.
	/// </summary>
	static PurchaseEventArgs Bought(string id) => new PurchaseEventArgs { purchasedProduct = new Product { definition = new ProductDefinition { id = id } } };
}
