using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena scene, built in code as Unity would load it: every script of src/ with the fields it reads
/// set, in the parent chains it walks. Positions are in metres; the player stands at the origin facing +z.
/// </summary>
public static class Arena {

	static readonly Color White = new Color (1, 1, 1), Yellow = new Color (1, 1, 0), Grey = new Color (0.5f, 0.5f, 0.5f);
	static readonly Color Blue = new Color (0, 0, 1), Orange = new Color (1, 0.5f, 0);

	static GameObject Make (string name, GameObject parent, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject (name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static Collider Sphere (GameObject g, float radius, bool trigger) {
		Collider collider = g.AddComponent<Collider> ();
		collider.radius = radius;
		collider.isTrigger = trigger;
		return collider;
	}

	static AudioSource Sound (GameObject g, float length) {
		AudioSource source = g.AddComponent<AudioSource> ();
		source.clip = new AudioClip { name = g.name, length = length };
		return source;
	}

	static Text Label (string name, GameObject parent, string text) {
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static MenuItemA Item (string name, GameObject parent, string text, MenuItemA.Action action, MenuController menu, float y = 0) {
		MenuItemA item = Make (name, parent, 0, y).AddComponent<MenuItemA> ();
		item.text = item.gameObject.AddComponent<Text> ();
		item.text.text = text;
		item.NormalColor = White;
		item.ActiveColor = Yellow;
		item._menuController = menu;
		item.action = action;
		return item;
	}

	static GameObject Panel (string name, GameObject parent, string title, bool active = false) {
		GameObject panel = Make (name, parent);
		Label (name + "Title", panel, title);
		panel.SetActive (active);
		return panel;
	}

	public static void Build () {
		GameObject game = Make ("Game", null);
		MenuController menu = game.AddComponent<MenuController> ();
		Clicker clicker = game.AddComponent<Clicker> ();
		RoomScaleController room = game.AddComponent<RoomScaleController> ();
		TrainigMode trainingMode = game.AddComponent<TrainigMode> ();
		Make ("PersistentData", null).AddComponent<PersistentData> ();

		// Prefabs stay out of the game under an inactive holder until Instantiate.
		GameObject prefabs = Make ("Prefabs", null);
		prefabs.SetActive (false);
		GameObject floatingText = Make ("FloatingText", prefabs);
		floatingText.AddComponent<TextMesh> ();
		floatingText.AddComponent<PointsFloatText> ().relativeMovement = new Vector3 (0, 0.5f, 0);
		GameObject hitSmoke = Make ("HitSmoke", prefabs);
		hitSmoke.AddComponent<MeshRenderer> ().material.color = Grey;

		// The rig: head, and two controllers each with its model and its glove.
		GameObject rig = Make ("[CameraRig]", null);
		GameObject head = Make ("Head", rig, 0, 1.7f, 0);
		head.AddComponent<SteamVR_Camera> ();
		head.AddComponent<Camera> ().tag = "MainCamera";

		// Panels, with the warning up.
		menu.Warning = Panel ("Warning", null, "Mind the room around you.", true);
		Item ("OK", menu.Warning, "OK", MenuItemA.Action.LoadMainMenu, menu);
		menu.MainMenu = Panel ("MainMenu", null, "Main Menu");
		menu.SpeedChallenge = Panel ("SpeedChallenge", null, "Speed Challenge");
		menu.StrengthChallenge = Panel ("StrengthChallenge", null, "Strength Challenge");
		menu.BagTraining = Panel ("BagTraining", null, "Bag Training");
		menu.DummyTraining = Panel ("DummyTraining", null, "Dummy Training");
		menu.EndGameCanvas = Panel ("EndGameCanvas", null, "Time is up!");
		menu.EndGameCanvas.AddComponent<EndGameText> ();
		menu.EndGameCanvas.AddComponent<Text> ().text = "Round over";

		// The speed challenge: its bag on a stand, targets on the bag, timer and score.
		Countdown countdown = menu.SpeedChallenge.AddComponent<Countdown> ();
		countdown.HitToStartMsg = Label ("HitToStart", menu.SpeedChallenge, "Hit the bag to start").gameObject;
		countdown.endSound = Sound (Make ("EndSound", menu.SpeedChallenge), 2);
		Label ("Timer", menu.SpeedChallenge, "2:00").gameObject.AddComponent<Counter> ();
		GameObject score = Label ("Score", menu.SpeedChallenge, "0").gameObject;
		score.AddComponent<Points> ();
		score.AddComponent<ResetCurrentScore> ();
		Item ("Back", menu.SpeedChallenge, "Back", MenuItemA.Action.LoadMainMenu, menu);
		GameObject stand = Make ("SpeedBagStand", menu.SpeedChallenge, 0, 0, 2);
		GameObject speedBag = Make ("SpeedBag", stand, 0, 1.2f, 0);
		countdown.Bag = speedBag;
		countdown.BagMeshesToDisabled = new[] { speedBag.AddComponent<MeshRenderer> () };
		clicker.bag = speedBag.AddComponent<Rigidbody> ();
		Sphere (speedBag, 0.3f, false);
		Sound (speedBag, 0.5f);
		BagForce speedBagForce = speedBag.AddComponent<BagForce> ();
		speedBagForce.hitSmoke = hitSmoke;
		GameObject targets = Make ("Targets", speedBag);
		menu.Targets = speedBagForce.targetRandomer = targets;
		TargetRandomer randomer = targets.AddComponent<TargetRandomer> ();
		randomer.count = countdown;
		string[] targetNames = { "LeftTarget1", "LeftTarget2", "RightTarget1", "RightTarget2" };
		randomer.targets = new Transform[targetNames.Length];
		TargetScript[] targetScripts = new TargetScript[targetNames.Length];
		for (int i = 0; i < targetNames.Length; i++) {
			GameObject root = Make (targetNames[i] + "Root", targets);
			randomer.targets[i] = root.transform;
			// The collider's local offset on the bag is what Clicker turns into the push.
			GameObject target = Make (targetNames[i], Make (targetNames[i] + "Model", root), i < 2 ? -0.15f : 0.15f, i % 2 == 0 ? 0.1f : -0.1f, -0.25f);
			Sphere (target, 0.08f, true);
			TargetScript targetScript = targetScripts[i] = target.AddComponent<TargetScript> ();
			targetScript.mouseButton = i < 2 ? 0 : 1;
			targetScript.mouseButtonOneColor = Blue;
			targetScript.mouseButtonTwoColor = Orange;
			targetScript._meshRenderer = target.AddComponent<MeshRenderer> ();
			targetScript.count = countdown;
		}
		targets.SetActive (false);

		clicker.minusPoints = 20;
		clicker.distanceMultiplier = 100;
		clicker.force = 2;
		clicker.floatingTextPrefab = floatingText;
		clicker.PerfectColor = new Color (0, 1, 0);
		clicker.GoodColor = new Color (0.5f, 1, 0);
		clicker.OkColor = White;
		clicker.ToSlowColor = Grey;
		clicker.WrongHandColor = Color.red;

		foreach (string side in new[] { "Left", "Right" }) {
			bool left = side == "Left";
			GameObject controller = Make (side + "Controller", rig, left ? -0.3f : 0.3f, 1, 0);
			SteamVR_TrackedObject tracked = controller.AddComponent<SteamVR_TrackedObject> ();
			tracked.index = left ? SteamVR_TrackedObject.EIndex.Device1 : SteamVR_TrackedObject.EIndex.Device2;
			SteamVR_TrackedController trackedController = controller.AddComponent<SteamVR_TrackedController> ();
			GameObject model = Make (side + "ControllerModel", controller);
			model.AddComponent<MeshRenderer> ();
			Sphere (Make (side + "Tip", model, 0, 0, 0.05f), 0.03f, false);
			GameObject glove = Make (side + "Glove", controller);
			Sphere (glove, 0.06f, true);
			glove.AddComponent<AddForce> ().multiplier = 1000;
			ResetBandPosition band = Make (side + "Band", glove).AddComponent<ResetBandPosition> ();
			band.defaultPosition = new Vector3 (0, 0, -0.1f);
			band.defaultRotation = new Vector3 (0, 0, 90);
			GameObject gloveModel = Make (side + "GloveModel", glove);
			gloveModel.AddComponent<MeshRenderer> ();
			gloveModel.AddComponent<ResetPosition> ();
			GlovesColor color = gloveModel.AddComponent<GlovesColor> ();
			color.gloveNumber = left ? 0 : 1;
			color.target = targetScripts[0];
			color.normalColor = White;
			color.MenuController = menu;
			GameObject hand = Make (side + "Hand", gloveModel);
			hand.tag = "Hand";
			Sphere (hand, 0.05f, false);
			Sound (hand, 0.3f);
			hand.AddComponent<TrailRenderer> ();
			hand.AddComponent<HandCollision> ();
			glove.SetActive (false);
			if (!left) {
				menu._steamVR_LaserPointer = controller.AddComponent<SteamVR_LaserPointer> ();
				menu._steamVR_LaserPointer.thickness = 0.005f;
			}
			if (left) {
				clicker.controllerLeft = tracked;
				menu.leftController = trackedController;
				menu.ControllerLeft = model;
				menu.GloveLeft = glove;
			} else {
				clicker.controllerRight = tracked;
				menu.rightController = trackedController;
				menu.ControllerRight = model;
				menu.GloveRight = glove;
			}
		}

		// The main menu: two sliding menus, each with its best-score table, and their triggers.
		MenuMovement challenges = Menu ("Challenges", menu, -0.5f,
			Item ("SpeedChallengeItem", null, "Speed Challenge", MenuItemA.Action.LoadSpeedChallenge, menu, 0.2f),
			Item ("StrengthChallengeItem", null, "Strength Challenge", MenuItemA.Action.LoadStrengthChallenge, menu, -0.2f));
		MenuMovement trainings = Menu ("Trainings", menu, 0.5f,
			Item ("BagTrainingItem", null, "Bag Training", MenuItemA.Action.LoadBagTrainig, menu, 0.2f),
			Item ("DummyTrainingItem", null, "Dummy Training", MenuItemA.Action.LoadDummyTraining, menu, -0.2f));
		TriggerMovement challengesTrigger = Make ("ChallengesTrigger", menu.MainMenu).AddComponent<TriggerMovement> ();
		TriggerMovement trainingsTrigger = Make ("TrainingsTrigger", menu.MainMenu).AddComponent<TriggerMovement> ();
		challengesTrigger.menu = challenges;
		challengesTrigger.otherTrigger = trainingsTrigger;
		trainingsTrigger.menu = trainings;
		trainingsTrigger.otherTrigger = challengesTrigger;
		trainingMode.itemsToDisable = new[] { challenges.itemsToMove[0], challenges.itemsToMove[1] };

		// The strength challenge counts a dummy punch up; the dummy stands beside the bag.
		StrengthModeController strength = menu.StrengthChallenge.AddComponent<StrengthModeController> ();
		strength.scoreText = Label ("StrengthScore", menu.StrengthChallenge, "0");
		strength.bestScore = Label ("StrengthBest", menu.StrengthChallenge, "0");
		strength.bestScore.gameObject.AddComponent<GetFromPrefs> ().text = strength.bestScore;
		strength.bestScore.GetComponent<GetFromPrefs> ().type = GetFromPrefs.Type.StrenghtBestScore;
		strength.AudioSource = Sound (Make ("CountSound", menu.StrengthChallenge), 0.05f);
		strength.highscoreSound = Sound (Make ("HighScoreSound", menu.StrengthChallenge), 2);
		GameObject dummy = Make ("Dummy", null, 1.5f, 1.2f, 2);
		dummy.AddComponent<MeshRenderer> ();
		Sphere (dummy, 0.3f, false);
		dummy.AddComponent<DummyScript> ().StrenghtModeController = strength;

		// Bag training: a bag with no targets and its speed; dummy training: the hardest punch.
		GameObject trainingBag = Make ("TrainingBag", menu.BagTraining, -1.5f, 1.2f, 2);
		trainingBag.AddComponent<MeshRenderer> ();
		trainingBag.AddComponent<Rigidbody> ();
		Sphere (trainingBag, 0.3f, false);
		Sound (trainingBag, 0.5f);
		trainingBag.AddComponent<BagForce> ().hitSmoke = hitSmoke;
		trainingBag.AddComponent<TrackVelocity> ();
		GameObject bagSpeed = Make ("BagSpeed", menu.BagTraining);
		bagSpeed.AddComponent<TextMesh> ();
		bagSpeed.AddComponent<VelocityText> ();
		Label ("HardestPunch", menu.DummyTraining, "0").gameObject.AddComponent<Points> ();

		// Room-scale walls around the play area.
		string[] walls = { "FrontWall", "BackWall", "LeftWall", "RightWall" };
		Vector3[] wallPositions = { new Vector3 (0, 1, 3.5f), new Vector3 (0, 1, -3.5f), new Vector3 (-3.5f, 1, 0), new Vector3 (3.5f, 1, 0) };
		for (int i = 0; i < walls.Length; i++) {
			GameObject wall = Make (walls[i], null, wallPositions[i].x, wallPositions[i].y, wallPositions[i].z);
			wall.AddComponent<MeshRenderer> ().material.color = Grey;
			Sphere (wall, 0.5f, true);
			RoomScaleTrigger trigger = wall.AddComponent<RoomScaleTrigger> ();
			trigger.normalColor = Grey;
			trigger.col = Color.red;
			trigger.roomScaleController = room;
			trigger.type = (RoomScaleTrigger.Type)i;
		}

		// Load pads behind the player: one reloads the arena for a challenge, one for training.
		Pad ("ChallengePad", 1, false, 120);
		Pad ("TrainingPad", -1, true, 600);
	}

	static MenuMovement Menu (string name, MenuController menu, float x, params MenuItemA[] items) {
		GameObject holder = Make (name, menu.MainMenu, x);
		MenuMovement movement = holder.AddComponent<MenuMovement> ();
		movement.reference = Make (name + "Reference", holder, 0, 0, 0.3f);
		movement.itemsToMove = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++) {
			items[i].transform.parent = holder.transform;
			movement.itemsToMove[i] = items[i].gameObject;
		}
		GameObject table = Make (name + "Scores", holder, 0, 0.5f);
		foreach (GetFromPrefs.Type type in new[] { GetFromPrefs.Type.SpeedBestScore, GetFromPrefs.Type.StrenghtBestScore }) {
			GetFromPrefs best = Make (name + type, table).AddComponent<GetFromPrefs> ();
			best.type = type;
			best.text = best.gameObject.AddComponent<Text> ();
		}
		movement.highScoreTables = new[] { table };
		return movement;
	}

	static void Pad (string name, float x, bool training, float timer) {
		GameObject pad = Make (name, null, x, 0.5f, -1.5f);
		Sphere (pad, 0.2f, true);
		pad.AddComponent<SteamVR_LoadLevel> ().levelName = "Arena";
		LoadLevelOnTrigger load = pad.AddComponent<LoadLevelOnTrigger> ();
		load.trainingMode = training;
		load.timer = timer;
	}
}
