/*
 * Builds the game's scene from named objects and drives it the way Unity's scene and event system
 * would. The constructor clears the engine's shared lists, creates every object and script, wires
 * their fields and records which script owns each button handler name. Click, Wait, Contact and
 * Show then act on that scene by the names given to Add, through the indexer. Wait advances time
 * only in whole fixed frames, so no script's Start runs until the first Wait; the example host and
 * the tests both make that first one-frame call right after building.
 */
using System;
using System.Collections.Generic;
using CompleteProject;
using GoogleMobileAds.Api;
using SWS;
using UnityEngine;
using UnityEngine.UI;

// The host's part, as Unity's scene and event system would do it: one scene holding the menu's and
// the level's objects with every public field of every script wired, its buttons, frames and contacts.
public class Scene
{
	public const float FrameTime = 0.02f;

	/// <summary>
	/// Keyed by name, so a later Add with the same name replaces the entry, and the indexer then
	/// finds only the newer object.
	/// </summary>
	readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	/// <summary>
	/// Maps a handler name to the script whose public method of that name Click invokes; the Script
	/// calls fill it.
	/// </summary>
	readonly Dictionary<string, MonoBehaviour> buttons = new Dictionary<string, MonoBehaviour>();

	/// <summary>
	/// Throws both for an unknown name and for a destroyed object, because the implicit bool of a
	/// destroyed Object is false.
	/// </summary>
	public GameObject this[string name] => objects.TryGetValue(name, out var o) && o ? o : throw new ArgumentException("no object " + name);

	GameObject Add(string name, GameObject parent = null, bool active = true, params Type[] components)
	{
		var o = new GameObject(name);
		o.transform.parent = parent?.transform;
		// Sets only the object's own flag: an active child of an inactive parent is still inactive
		// in the hierarchy.
		o.SetActive(active);
		foreach (var type in components)
			o.AddComponent(type);
		return objects[name] = o;
	}

	// The script, and the buttons of the scene that call it.
	T Script<T>(GameObject on, params string[] handlers) where T : MonoBehaviour
	{
		var script = on.AddComponent<T>();
		foreach (var handler in handlers)
			buttons[handler] = script;
		return script;
	}

	public Scene()
	{
		// The engine's object list and pending invokes are static, so clearing them keeps an
		// earlier Scene's objects out of frames and Find. Player prefs are not cleared, so they
		// carry across launches.
		Engine.Reset();

		var canvas = Add("Canvas");
		var menu = Script<MainMenuScriptNew>(canvas, "PlayButtonClicked", "FreeModeButtonClicked", "ImpossibleClick", "OffroadClick",
			"LikeButtonClicked", "LaterButtonClicked", "QuitButtonClicked", "YesButtonClicked", "NoButtonClicked", "MoreAppsButtonClicked");
		menu.mainMenu = Add("MainMenu", canvas);
		menu.MainMenuButtons = Add("MainMenuButtons", menu.mainMenu);
		menu.ModeSelection = Add("ModeSelection", canvas, false);
		menu.BusSelection = Add("BusSelection", canvas);
		menu.LevelSelection = Add("LevelSelection", canvas, false);
		menu.RateUsDialog = Add("RateUsDialog", canvas, true, typeof(Animator));
		menu.ExitDialog = Add("ExitDialog", canvas, true, typeof(Animator));
		menu.Objanim = new[] { menu.RateUsDialog };
		menu.Exitanim = new[] { menu.ExitDialog };

		var levels = Script<LevelSelectionScript>(canvas);
		levels.ImpossibleLevels = Add("ImpossibleLevels", menu.LevelSelection, false);
		levels.OffroadLevels = Add("OffroadLevels", menu.LevelSelection, false);
		Script<LevelSelectionScriptScroll>(menu.LevelSelection, "LevelButtonClicked", "BackButtonClicked");
		Add("buttonclick", canvas, true, typeof(AudioSource));
		Add("Loading", canvas, true, typeof(Image)).GetComponent<Image>().enabled = false;
		// UnLockEveryThing writes this value to the totalLevels pref, and the purchase test
		// expects 20 there.
		Script<BusSelectionScriptNew>(menu.BusSelection).totalLevels = 20;
		Script<Purchaser>(Add("Purchaser"), "BuyConsumable", "BuyNonConsumable", "BuySubscription", "RestorePurchases");
		Script<GoogleMobileAdsDemoScript>(Add("AdMob"));

		var background = Script<MainMenuAnimationScript>(Add("Background", canvas));
		background.img1 = Add("img1", background.gameObject);
		background.img2 = Add("img2", background.gameObject);
		background.img3 = Add("img3", background.gameObject);
		background.img4 = Add("img4", background.gameObject);

		var camera = Script<MenuCamControl>(Add("MenuCamera"), "setMount");
		camera.currentMount = Add("Mount1").transform;
		// Mount1 stays at the origin; Mount2's x of 10 is the target that the camera test expects
		// it to ease toward.
		Add("Mount2").transform.position = new Vector3(10, 4, -20);

		var gameplay = Script<GameplayScript>(Add("Gameplay"));
		gameplay.GameButtons = Add("GameButtons");
		var objective = Script<ObjectiveDialogScript>(gameplay.gameObject, "OkButtonClicked", "ShowObjectiveDialog");
		objective.ObjectiveDialog = Add("ObjectiveDialog", null, true, typeof(Animator));
		objective.Objanim = new[] { objective.ObjectiveDialog };
		var pause = Script<PauseMenuScript>(gameplay.gameObject, "PauseButtonClicked", "ResumeButtonClicked", "RestartButtonClicked",
			"HomeButtonClicked", "ButtonsOptionClicked", "SteeringOptionClicked", "TiltOptionClicked");
		pause.PauseDialog = Add("PauseDialog", null, false, typeof(Animator));
		pause.pauseanim = new[] { pause.PauseDialog };
		pause.buttonschecked = Add("ButtonsChecked", pause.PauseDialog);
		pause.steeringchecked = Add("SteeringChecked", pause.PauseDialog, false);
		pause.tiltchecked = Add("TiltChecked", pause.PauseDialog, false);
		pause.startEngin = Add("StartEngine", gameplay.GameButtons);
		pause.LeftButton = Add("LeftButton", gameplay.GameButtons);
		pause.RightButton = Add("RightButton", gameplay.GameButtons);
		pause.Steering = Add("Steering", gameplay.GameButtons, false);

		var bus = Add("Bus", null, true, typeof(Collider), typeof(Rigidbody), typeof(Animator));
		// The tag lets scripts tell the bus from passengers: a contact between an end position and
		// the bus counts nobody.
		bus.tag = "Player";
		var stop = Add("BusStop", null, true, typeof(Collider));
		stop.transform.position = new Vector3(40, 0, 25);
		// A parked bus must end up with exactly this position and rotation, as the parking test
		// checks.
		stop.transform.rotation = new Quaternion(0, 0.7071068f, 0, 0.7071068f);
		var parking = Script<ParkingPositionScript>(stop, "DoorOpenButtonClicked");
		Add("Marker", stop);
		parking.Characters = Add("Characters", stop);
		for (int i = 1; i <= 3; i++)
		{
			// The mover starts disabled, and the tests see it enabled once the door is opened.
			var passenger = Add("Passenger" + i, parking.Characters, true, typeof(Collider), typeof(Animator), typeof(splineMove));
			passenger.tag = "passengers";
			passenger.GetComponent<splineMove>().enabled = false;
			var seat = Script<PassengerEndPosition>(Add("EndPosition" + i, null, true, typeof(Collider)));
			// Each seated copy is a hidden child of the bus, shown when its passenger reaches the
			// end position.
			seat.cha = Add("Seated" + i, bus, false, typeof(Collider));
			seat.cha.tag = "passengers";
		}
		parking.parkingImage = Add("ParkingImage", canvas, false, typeof(Image)).GetComponent<Image>();
		parking.parkingImage.fillAmount = 0;
		parking.MainCamera = Add("MainCamera");
		parking.ParkingCamera = Add("ParkingCamera", null, false);
		parking.OpenGateButton = Add("OpenGateButton", canvas, false);
		parking.Buses = new[] { bus };
		parking.busanim = new[] { bus };
		// All five start hidden; the SelectedBus pref decides which one is shown, with the first
		// as the default.
		var finals = new GameObject[5];
		for (int i = 0; i < 5; i++)
			Script<PassengerEndPositionFinalPosition>(finals[i] = Add("FinalPosition" + (i + 1), null, false, typeof(Collider)));
		parking.bus1FinalPosition = finals[0];
		parking.bus2FinalPosition = finals[1];
		parking.bus3FinalPosition = finals[2];
		parking.bus4FinalPosition = finals[3];
		parking.bus5FinalPosition = finals[4];
	}

	// Presses the button wired to the handler; the argument is a number, or an object's name for a Transform.
	public void Click(string handler, string arg = null)
	{
		if (!buttons.TryGetValue(handler, out var script))
			throw new ArgumentException("no button calls " + handler);
		// GetMethod without flags finds public instance or static methods only.
		var method = script.GetType().GetMethod(handler);
		var parameters = method.GetParameters();
		// A Transform parameter gets the named object's transform; any other gets int.Parse of
		// arg, which throws when arg is missing or not a number. For example, "LevelButtonClicked
		// 4" passes 4, and "setMount Mount2" passes Mount2's transform.
		object value = parameters.Length == 0 ? null : parameters[0].ParameterType == typeof(Transform) ? this[arg].transform : int.Parse(arg);
		// Exceptions thrown by the handler arrive wrapped in TargetInvocationException, which is
		// why the host prints the InnerException.
		method.Invoke(script, parameters.Length == 0 ? null : new[] { value });
	}

	public void Wait(float seconds)
	{
		// Rounds to whole frames: 1.1 s is 55 frames of 0.02 s. A time shorter than half a frame
		// runs none.
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
			Engine.Frame(FrameTime);
	}

	// A physics contact: the trigger's scripts get the other's collider, when both are active.
	public void Contact(string trigger, string other, bool enter)
	{
		GameObject t = this[trigger], o = this[other];
		// If either side is inactive, nothing is sent, so a contact with a hidden seat or final
		// position does nothing.
		if (t.activeInHierarchy && o.activeInHierarchy)
			t.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", o.GetComponent<Collider>());
	}

	public string Show(string name)
	{
		var o = this[name];
		// Each component is listed by its ToString, so Animator flags, fill amounts and positions
		// appear in the line.
		return $"{name} active={o.activeSelf}: " + string.Join(", ", o.GetComponents<Component>());
	}
}
