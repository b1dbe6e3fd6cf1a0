/*
 * A menu entry whose text color shows whether it is highlighted. When fired, it calls the
 * MenuController loader that matches its Action.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItemA : MonoBehaviour {

	public Text text;
	public Color NormalColor;
	public Color ActiveColor;
	public MenuController _menuController;
	public Action action;

	public enum Action {
		None,
		LoadMainMenu,
		LoadSpeedChallenge,
		LoadStrengthChallenge,
		LoadBagTrainig,
		LoadDummyTraining
	}

	public void ActiveButton(bool active) {
		text.color = active ? ActiveColor : NormalColor;
	}

	public void FireAction() {
		// Values without a case, including None, do nothing.
		switch (action) {
		case MenuItemA.Action.LoadMainMenu:
			_menuController.LoadMainMenu();
			break;
		case MenuItemA.Action.LoadSpeedChallenge:
			_menuController.LoadSpeedChallenge();
			break;
		case MenuItemA.Action.LoadStrengthChallenge:
			_menuController.LoadStrengthChallenge();
			break;
		case MenuItemA.Action.LoadBagTrainig:
			_menuController.LoadBagTraining();
			break;
		case MenuItemA.Action.LoadDummyTraining:
			_menuController.LoadDummyTraining();
			break;
		}
	}	
}
