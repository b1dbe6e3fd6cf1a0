/*
 * Tests drive a Game through text actions (select, hit, click, pad, menu, wait, show) and check
 * the text it shows or the scene objects it finds. Each test gets its own Game through the field
 * initializer. PlayerPrefs is global and outlives a test, so tests that read a stored best first
 * write the value they expect. Helpers such as StartSpeedRound and Hand build the common action
 * strings, so a test can strike the live target with the right or wrong hand.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is one world with one PlayerPrefs: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/JOBS.md, then the rules they rest on, each through the example's arena and
/// the player's actions. Every test starts from a freshly loaded arena.
/// </summary>
public class JobTests {

	/// <summary>
	/// xUnit makes a new JobTests for every test, so this initializer loads a fresh arena each
	/// time; a test that rewrites PlayerPrefs must replace it to have the new values read.
	/// </summary>
	Game game = new Game ();

	/// <summary>
	/// Runs the actions in order, then returns what a final "show" prints; with no actions it only
	/// shows the arena, as the lower-score test uses it.
	/// </summary>
	string Play (params string[] actions) {
		foreach (string action in actions) game.Do (action);
		return game.Do ("show");
	}

	/// <summary>
	/// With UnityEngine imported, Object is UnityEngine.Object; the null result when no such object
	/// is found is what the Assert.Null checks for a cleared target rely on.
	/// </summary>
	static T Find<T> () where T : Object { return Object.FindObjectOfType<T> (); }

	// Starts the speed challenge and hits the bag, so the targets are up and the clock runs. The
	// target that TargetRandomer's OnEnable picks is picked again by its Start a frame later.
	TargetScript StartSpeedRound () {
		// The hit on the SpeedBag is what removes HitToStart and starts the round, so callers can
		// strike the returned target at once.
		Play ("select OK", "select SpeedChallengeItem", "hit left SpeedBag 4", "wait 0.02");
		return Find<TargetScript> ();
	}

	/// <summary>
	/// mouseButton 0 belongs to the left glove and any other value to the right; tests that want
	/// the wrong hand flip this same test inline.
	/// </summary>
	static string Hand (TargetScript target) { return target.mouseButton == 0 ? "left" : "right"; }

	[Fact]
	public void StartShowsWarningThenItsOkBringsTheMainMenu () {
		// Before OK the warning is up and the controllers still show their plain models.
		string shown = game.Do ("show");
		Assert.Contains ("WarningTitle", shown);
		Assert.Contains ("LeftControllerModel", shown);
		shown = Play ("select OK");
		Assert.Contains ("MainMenuTitle", shown);
		Assert.DoesNotContain ("WarningTitle", shown);
	}

	[Fact]
	public void ModesPutOnGlovesAndTheMenuButtonBringsBackTheMenu () {
		string shown = Play ("select OK", "select SpeedChallengeItem");
		Assert.Contains ("SpeedChallengeTitle", shown);
		Assert.DoesNotContain ("MainMenuTitle", shown);
		Assert.DoesNotContain ("LeftControllerModel", shown);
		// Choosing a mode turns the laser to thickness 0, hides the controller models and colours
		// the gloves.
		Assert.Equal (0, Find<SteamVR_LaserPointer> ().thickness);
		Assert.Contains ("LeftGloveModel RGBA(0.00, 0.00, 1.00, 1.00)", shown);
		Assert.Contains ("RightGloveModel RGBA(1.00, 0.50, 0.00, 1.00)", shown);

		shown = Play ("menu");
		Assert.Contains ("MainMenuTitle", shown);
		Assert.Contains ("laser thickness 0.005", shown);
		Assert.Contains ("LeftControllerModel", shown);
		Assert.Contains ("SpeedChallengeItem: Speed Challenge RGBA(1.00, 1.00, 0.00, 1.00)", shown);
		// Back at the menu the targets are switched off and the laser returns to 0.005.
		Assert.False (Find<MenuController> ().Targets.activeSelf);

		shown = Play ("select StrengthChallengeItem");
		Assert.Contains ("StrengthChallengeTitle", shown);
		Assert.Contains ("LeftGloveModel RGBA(1.00, 1.00, 1.00, 1.00)", shown);
		// The menu colours only the last chosen mode: after Strength, Speed is white again instead
		// of yellow.
		Assert.Contains ("SpeedChallengeItem: Speed Challenge RGBA(1.00, 1.00, 1.00, 1.00)", Play ("menu"));
	}

	[Fact]
	public void AModeAlreadyUpIsNotReloaded () {
		StartSpeedRound ();
		// 0.02 s + 1 s leaves about 118.98 s of the 120, shown as 1:58; a reload would have put
		// the clock back at 1:59 or 2:00.
		Play ("wait 1");
		Find<MenuController> ().LoadSpeedChallenge ();
		Assert.Contains ("Timer: 1:58", Play ("wait 0.02"));
	}

	[Fact]
	public void TriggerSlidesItsMenuOutWithItsTableAndHidesThePartners () {
		// Written before OK so the table reads the stored 7 when it opens.
		PlayerPrefs.SetInt ("SpeedBestScore", 7);
		Play ("select OK");
		Transform item = GameObject.Find ("SpeedChallengeItem").transform;
		Assert.Equal (GameObject.Find ("ChallengesReference").transform.position, item.position);

		string shown = Play ("select ChallengesTrigger", "wait 0.2");
		Assert.Contains ("ChallengesSpeedBestScore: 7", shown);
		// After 0.2 s the item is still moving; after 0.5 s in total it sits at the open spot.
		Assert.NotEqual (new Vector3 (-0.5f, 0.2f, 0), item.position);
		Play ("wait 0.3");
		Assert.Equal (new Vector3 (-0.5f, 0.2f, 0), item.position);

		shown = Play ("select TrainingsTrigger", "wait 0.5");
		Assert.Contains ("TrainingsSpeedBestScore: 7", shown);
		Assert.DoesNotContain ("ChallengesSpeedBestScore", shown);
		Assert.Equal (GameObject.Find ("ChallengesReference").transform.position, item.position);

		// A move called while the other is under way turns the slide back at once.
		Play ("select ChallengesTrigger", "select TrainingsTrigger", "wait 0.1");
		Assert.Equal (GameObject.Find ("ChallengesReference").transform.position, item.position);
		// Opening fully, then calling Trainings and straight away Challenges, must end at the open
		// spot, not halfway.
		Play ("select ChallengesTrigger", "wait 0.5", "select TrainingsTrigger", "select ChallengesTrigger", "wait 1");
		Assert.Equal (new Vector3 (-0.5f, 0.2f, 0), item.position);
	}

	[Fact]
	public void SpeedChallengeScoresATargetHitByItsHand () {
		Assert.Contains ("HitToStart", Play ("select OK", "select SpeedChallengeItem"));
		Assert.DoesNotContain ("HitToStart", Play ("hit left SpeedBag 4", "wait 0.02"));
		TargetScript target = Find<TargetScript> ();
		Rigidbody bag = Find<Clicker> ().bag;
		Vector3 before = bag.velocity;
		float points = target.GetPoints ();

		string shown = Play ("hit " + Hand (target) + " " + target.name + " 4");
		// Both sides are cut to int because GetPoints can return a fraction.
		Assert.Equal ((int)points, (int)Find<Points> ().points);
		Assert.Contains ("FloatingText(Clone): " + (int)points + " RGBA(1.00, 1.00, 1.00", shown);
		Assert.NotEqual (before, bag.velocity);
		Assert.Null (Find<TargetScript> ());
		Transform floating = GameObject.Find ("FloatingText(Clone)").transform;
		float height = floating.position.y;

		// After 0.5 s the text has risen and faded below alpha 0.6, and no new target is up yet.
		Play ("wait 0.5");
		Assert.True (floating.position.y > height);
		Assert.True (floating.GetComponent<TextMesh> ().color.a < 0.6f);
		Assert.Null (Find<TargetScript> ());
		// By 1.1 s the text object is destroyed and a new target is up, so the respawn delay falls
		// between 0.5 s and 1.1 s.
		Play ("wait 0.6");
		Assert.False (floating.gameObject);
		Assert.NotNull (Find<TargetScript> ());
	}

	[Fact]
	public void TheNextTargetIsNeverTheOneJustHit () {
		TargetScript target = StartSpeedRound ();
		// Twenty rounds of hit then wait 1 s; each wait gives the next target time to come up
		// before it is compared with the one just hit.
		for (int i = 0; i < 20; i++) {
			Play ("hit " + Hand (target) + " " + target.name + " 4", "wait 1");
			Assert.NotEqual (target, Find<TargetScript> ());
			target = Find<TargetScript> ();
		}
	}

	[Fact]
	public void WrongHandCostsMinusPoints () {
		TargetScript target = StartSpeedRound ();
		string shown = Play ("hit " + (target.mouseButton == 0 ? "right" : "left") + " " + target.name + " 4");
		// The round starts at 0, so a single wrong-hand hit leaves exactly -20.
		Assert.Equal (-20, Find<Points> ().points);
		Assert.Contains ("FloatingText(Clone): Wrong Hand! RGBA(1.00, 0.00, 0.00", shown);
	}

	[Fact]
	public void AHitBeforeTheCountdownOnlyClearsTheTargetAndPushesTheBag () {
		TargetScript target = StartSpeedRound ();
		// Clearing the flag makes the game treat the round as not started, so the hit gives no
		// points.
		Find<Countdown> ().countdownStarted = false;
		Vector3 before = Find<Clicker> ().bag.velocity;
		Play ("hit " + Hand (target) + " " + target.name + " 4");
		Assert.Equal (0, Find<Points> ().points);
		Assert.False (target.gameObject.activeInHierarchy);
		// Clicker's impulse: force 2 away from the target's offset on the bag, level.
		Assert.Equal (new Vector3 (-target.transform.localPosition.x * 2, 0, -target.transform.localPosition.z * 2), Find<Clicker> ().bag.velocity - before);
	}

	[Fact]
	public void MouseClickScoresLessTheDistanceAndTheOtherButtonCosts () {
		TargetScript target = StartSpeedRound ();
		float points = target.GetPoints ();
		Play ("click " + Hand (target) + " " + target.name);
		// The ray meets the target's sphere 0.08 from its centre; distanceMultiplier is 100.
		Assert.Equal (points - 8, Find<Points> ().points, 2);
		Assert.Null (Find<TargetScript> ());

		Play ("wait 1");
		target = Find<TargetScript> ();
		Play ("click " + (target.mouseButton == 0 ? "right" : "left") + " " + target.name);
		// The first click left points - 8, and the wrong button takes 20 more, so points - 8 - 20
		// = points - 28.
		Assert.Equal (points - 28, Find<Points> ().points, 2);
	}

	[Fact]
	public void RoundEndsAtZeroAndSavesABeatenBest () {
		PlayerPrefs.SetInt ("SpeedBestScore", 0);
		TargetScript target = StartSpeedRound ();
		// The hit comes 0.02 s into the round, so the clock still reads 1:59.
		Assert.Contains ("Timer: 1:59", Play ("hit " + Hand (target) + " " + target.name + " 4"));
		int score = (int)Find<Points> ().points;
		// 0.02 + 115.5 leaves about 4.48 s, shown as 0:04; in these last seconds the timer text is
		// drawn with alpha below 1.
		Assert.Contains ("Timer: 0:04 RGBA(", Play ("wait 115.5"));
		Assert.True (GameObject.Find ("Timer").GetComponent<UnityEngine.UI.Text> ().color.a < 1);

		// 4.5 s more runs past zero: the timer turns red at 0:00, the end canvas and sound come
		// up, the controllers return and the bag is gone.
		string shown = Play ("wait 4.5");
		Assert.Contains ("Timer: 0:00 RGBA(1.00, 0.00, 0.00, 1.00)", shown);
		Assert.Contains ("EndGameCanvas", shown);
		Assert.Contains ("EndSound sound", shown);
		Assert.Contains ("LeftControllerModel", shown);
		Assert.DoesNotContain ("SpeedBag", shown);
		Assert.Null (Find<TargetScript> ());
		// The stored best was 0, so the round's score replaces it.
		Assert.Equal (score, PlayerPrefs.GetInt ("SpeedBestScore"));
	}

	[Fact]
	public void ALowerSpeedScoreKeepsTheBest () {
		PlayerPrefs.SetInt ("SpeedBestScore", 5000);
		TargetScript target = StartSpeedRound ();
		// The wait covers the whole 120 s round, so the round is over before the check.
		Play ("hit " + Hand (target) + " " + target.name + " 4", "wait 120");
		Assert.Contains ("EndGameCanvas", Play ());
		Assert.Equal (5000, PlayerPrefs.GetInt ("SpeedBestScore"));
	}

	[Fact]
	public void StrengthPunchCountsUpAndABeatenBestIsSavedAndCheered () {
		// The key is written as the game spells it; a differently spelt key would not be read.
		PlayerPrefs.SetInt ("StrenghtBestScore", 100);
		string shown = Play ("select OK", "select StrengthChallengeItem", "hit right Dummy 4.2");
		// Shortly after a 4.2 punch the count shows 5, so the score climbs over time instead of
		// showing at once.
		Assert.Contains ("StrengthScore: 5 ", shown);
		Assert.Contains ("CountSound sound", shown);
		// A punch while counting is ignored.
		shown = Play ("wait 0.3", "hit left Dummy 1", "wait 2");
		// The count settles at 419; that beats the stored 100, so it is shown as the best, cheered
		// and saved.
		Assert.Contains ("StrengthScore: 419 ", shown);
		Assert.Contains ("StrengthBest: 419 ", shown);
		Assert.Contains ("HighScoreSound sound", shown);
		Assert.Equal (419, PlayerPrefs.GetInt ("StrenghtBestScore"));
	}

	[Fact]
	public void BagTrainingPunchSmokesSoundsRumblesAndShowsTheBagSpeed () {
		string shown = Play ("select OK", "select BagTrainingItem", "hit left TrainingBag 5");
		Transform bag = GameObject.Find ("TrainingBag").transform;
		// The smoke appears 0.3 from the bag's centre, within three decimals.
		Assert.Equal (0.3f, Vector3.Distance (GameObject.Find ("HitSmoke(Clone)").transform.position, bag.position), 3);
		Assert.Contains ("TrainingBag sound at volume 0.50", shown);
		// The pulse goes to the hand that struck.
		Assert.Contains ("LeftController pulse 1999", shown);
		Assert.True (bag.GetComponent<Rigidbody> ().velocity.magnitude > 0);
		Assert.Contains ("BagSpeed: " + bag.GetComponent<Rigidbody> ().velocity.magnitude, Play ("wait 0.1"));
		// The smoke is gone within a second.
		Assert.DoesNotContain ("HitSmoke", Play ("wait 1"));
	}

	[Fact]
	public void FastHandsShowTrailAndSwoosh () {
		string shown = Play ("select OK", "select BagTrainingItem", "hit left BackWall 4");
		// Speed 4 is enough for the trail and swoosh; the later speed-2 hit gives neither, so the
		// limit lies between 2 and 4.
		Assert.Contains ("LeftHand trail 0.5", shown);
		Assert.Contains ("LeftHand sound at volume 0.60", shown);
		shown = Play ("hit right BackWall 2");
		Assert.DoesNotContain ("RightHand trail", shown);
		Assert.DoesNotContain ("RightHand sound", shown);
	}

	[Fact]
	public void DummyTrainingShowsTheHardestPunchOnly () {
		// A speed-2 punch reads 200 and a speed-3 punch 300: a hit at speed s shows 100 × s.
		Play ("select OK", "select DummyTrainingItem", "hit left Dummy 2");
		// A second contact of the same hand within 0.2 s of a punch does not count.
		Assert.Contains ("HardestPunch: 200 ", Play ("hit left Dummy 3"));
		Assert.Contains ("HardestPunch: 300 ", Play ("wait 0.2", "hit right Dummy 3"));
		// A weaker later punch (100) leaves the shown 300 unchanged.
		Assert.Contains ("HardestPunch: 300 ", Play ("wait 0.2", "hit left Dummy 1"));
	}

	[Fact]
	public void LoadPadsStoreTheModeAndReloadTheArena () {
		// Captured before the reload, so Assert.Same shows this object lives on through it.
		PersistentData data = Find<PersistentData> ();
		// The pad reloads the arena, which starts at the warning again, hence the second OK.
		string shown = Play ("select OK", "pad left TrainingPad", "select OK");
		Assert.Same (data, Find<PersistentData> ());
		Assert.True (data.trainingMode);
		// Training sets a 600 s timer, and Challenge sets it back to 120 s.
		Assert.Equal (600, data.timer);
		Assert.DoesNotContain ("SpeedChallengeItem", shown);
		Assert.Contains ("BagTrainingItem", shown);
		// The reloaded training arena has the speed Clicker disabled and no dummy.
		Assert.False (Find<Clicker> ().enabled);
		Assert.Null (Find<DummyScript> ());

		Play ("select ChallengePad");
		Assert.False (data.trainingMode);
		Assert.Equal (120, data.timer);
		Assert.Contains ("SpeedChallengeItem", Play ("select OK"));
	}

	[Fact]
	public void ATrackpadNotPushedFullyLoadsNothing () {
		MenuController menu = Find<MenuController> ();
		Transform controller = GameObject.Find ("LeftController").transform;
		controller.position = GameObject.Find ("TrainingPad").transform.position;
		// An axis of 0.9 on both axes counts as not pushed fully, so resting on the pad must not
		// load.
		SteamVR_Controller.Input (1).axis = new Vector2 (0.9f, 0.9f);
		Play ("wait 0.1");
		SteamVR_Controller.Input (1).axis = new Vector2 (0, 0);
		// The same MenuController still being found shows that no reload happened.
		Assert.Same (menu, Find<MenuController> ());
		Assert.False (Find<PersistentData> ().trainingMode);
	}

	[Fact]
	public void StoredScoresAreSeededOnlyWhenAbsentAndShownAsZeroWhenMissing () {
		// With only these two keys stored, the new Game must add the missing ones and keep 5 and
		// 9.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("PointsOneMinute", 5);
		PlayerPrefs.SetInt ("SpeedBestScore", 9);
		game = new Game ();
		Assert.Equal (5, PlayerPrefs.GetInt ("PointsOneMinute"));
		Assert.True (PlayerPrefs.HasKey ("PointsTwoMinutes") && PlayerPrefs.HasKey ("PointsStrength"));
		string shown = Play ("select OK", "select ChallengesTrigger");
		Assert.Contains ("ChallengesSpeedBestScore: 9 ", shown);
		// The strength best was never stored, so the table shows 0.
		Assert.Contains ("ChallengesStrenghtBestScore: 0 ", shown);
	}

	[Fact]
	public void HandsOnWallsCountAndColourThemForASecond () {
		StringWriter log = new StringWriter ();
		// Wall hit counts are written to the console, so it is captured here.
		System.Console.SetOut (log);
		string shown = Play ("select OK", "select BagTrainingItem", "hit left FrontWall 1");
		Assert.Contains ("FrontWall RGBA(1.00, 0.00, 0.00, 1.00)", shown);
		Assert.Contains ("Front: 1,Back: 0,Left: 0,Right: 0", log.ToString ());
		// One second later the wall is grey again.
		Assert.Contains ("FrontWall RGBA(0.50, 0.50, 0.50, 1.00)", Play ("wait 1"));

		// The controllers' tips are not tagged Hand.
		shown = Play ("menu", "hit right LeftWall 1");
		// A controller tip hitting the wall neither colours it nor counts.
		Assert.Contains ("LeftWall RGBA(0.50, 0.50, 0.50, 1.00)", shown);
		Assert.Equal (0, Find<RoomScaleController> ().leftCount);
	}

	[Fact]
	public void SmallParts () {
		TargetScript target = StartSpeedRound ();
		Play ("hit " + Hand (target) + " " + target.name + " 4");
		// The Score text holds the points as a plain integer.
		Assert.Equal ((int)Find<Points> ().points, int.Parse (GameObject.Find ("Score").GetComponent<UnityEngine.UI.Text> ().text));
		// Choosing the mode again resets the score to 0.
		Assert.Contains ("Score: 0 ", Play ("menu", "select SpeedChallengeItem"));

		Transform band = GameObject.Find ("LeftBand").transform;
		Assert.Equal (new Vector3 (0, 0, -0.1f), band.localPosition);
		// The band sits 0.1 behind the glove and is turned 90° about z, so its up points along -x.
		Assert.Equal (new Vector3 (-1, 0, 0), band.localRotation * new Vector3 (0, 1, 0));
		band.localPosition = new Vector3 (0, 0, 0.3f);
		Transform gloveModel = GameObject.Find ("LeftGloveModel").transform;
		gloveModel.localPosition = new Vector3 (0, 0.1f, 0);
		// A frame later the glove model is snapped back to zero, while the band keeps the moved
		// position.
		Play ("wait 0.1");
		Assert.Equal (new Vector3 (0, 0, 0.3f), band.localPosition);
		Assert.Equal (Vector3.zero, gloveModel.localPosition);

		// setText writes to the Text on the same end canvas.
		Find<MenuController> ().EndGameCanvas.GetComponent<EndGameText> ().setText ("Well done");
		Assert.Equal ("Well done", Find<MenuController> ().EndGameCanvas.GetComponent<UnityEngine.UI.Text> ().text);
	}
}
