/*
 * Switches the VR scene between the warning, the main menu and four modes by deactivating the
 * current mode object and activating the new one. Each mode loader sets whether gloves are
 * colored, swaps the controllers for gloves and hides the laser, then loads the mode. LoadMainMenu
 * reverses the swap, hides the targets and the end canvas, and saves prefs. Pressing the menu
 * button on either controller returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

	public GameObject MainMenu;
	public GameObject SpeedChallenge;
	public GameObject StrengthChallenge;
	public GameObject BagTraining;
	public GameObject DummyTraining;
	public GameObject Warning;

	public SteamVR_TrackedController leftController;
	public SteamVR_TrackedController rightController;

	public GameObject ControllerLeft;
	public GameObject ControllerRight;

	public GameObject GloveLeft;
	public GameObject GloveRight;
	public GameObject Targets;	
	public GameObject EndGameCanvas;

	public SteamVR_LaserPointer _steamVR_LaserPointer;
	private GameObject _currentLoadedScene;
	public bool shouldGlovesBeColored = false;

	// Use this for initialization
	void Start () {
		// The warning counts as the first loaded mode, so the first load hides it.
		_currentLoadedScene = Warning;
	}
	
	// Update is called once per frame
	void Update () {
		if (leftController.menuPressed || rightController.menuPressed) {
			LoadMainMenu ();
		}
	}

	public void LoadMainMenu() {
		ActivateControllers ();
		Targets.SetActive (false);
		EndGameCanvas.SetActive (false);
		LoadMode (MainMenu);
		// Writes prefs to disk, so best scores set during a round persist.
		PlayerPrefs.Save();
	}

	public void LoadBagTraining() {
		shouldGlovesBeColored = false;
		ActivateGloves ();
		LoadMode (BagTraining);
	}

	public void LoadDummyTraining() {
		shouldGlovesBeColored = false;
		ActivateGloves ();
		LoadMode (DummyTraining);
	}

	public void LoadSpeedChallenge() {
		shouldGlovesBeColored = true;
		ActivateGloves ();
		LoadMode (SpeedChallenge);
	}

	public void LoadStrengthChallenge() {
		shouldGlovesBeColored = false;
		ActivateGloves ();
		LoadMode (StrengthChallenge);
	}

	public void ActivateGloves() {
		_steamVR_LaserPointer.thickness = 0.0f;
		ControllerLeft.SetActive (false);
		ControllerRight.SetActive (false);
		GloveLeft.SetActive (true);
		GloveRight.SetActive (true);
	}

	public void ActivateControllers() {
		_steamVR_LaserPointer.thickness = 0.005f;
		ControllerLeft.SetActive (true);
		ControllerRight.SetActive (true);
		GloveLeft.SetActive (false);
		GloveRight.SetActive (false);
	}

	private void LoadMode(GameObject mode) {
		// Loading the mode that is already active does nothing, so it is not switched off.
		if (_currentLoadedScene != mode) {
			_currentLoadedScene.SetActive (false);
			_currentLoadedScene = mode;
			_currentLoadedScene.SetActive (true);
		}
	}
}
