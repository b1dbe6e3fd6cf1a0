using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, as Unity and the VR runtime would play it: loads the arena, then turns each of the
/// player's actions into controller, pointer and mouse input and runs frames.
/// </summary>
public class Game {

	MenuItemA pointed;

	public Game () {
		Engine.Reset ();
		foreach (int index in new[] { 1, 2 }) {
			SteamVR_Controller.Input (index).velocity = Vector3.zero;
			SteamVR_Controller.Input (index).lastPulse = 0;
		}
		Engine.scenes["Arena"] = Arena.Build;
		SceneManager.LoadScene ("Arena");
		Frames (2);
	}

	public static void Main () {
		Game game = new Game ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string output = game.Do (line);
			if (output.Length > 0) Console.WriteLine (output);
		}
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++) Engine.Frame ();
	}

	/// <summary>
	/// Plays one action and says what the player would notice of a mistyped one.
	/// </summary>
	public string Do (string line) {
		string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		GameObject thing = words.Length > 1 ? GameObject.Find (words[words.Length > 2 ? 2 : 1]) : null;
		float number;
		bool side = words.Length > 1 && (words[1] == "left" || words[1] == "right");
		switch (words[0]) {
		case "select":
			if (!thing) break;
			if (thing.GetComponent<MenuItemA> ()) {
				if (pointed) pointed.ActiveButton (false);
				pointed = thing.GetComponent<MenuItemA> ();
				pointed.ActiveButton (true);
				pointed.FireAction ();
			} else if (thing.GetComponent<TriggerMovement> ()) {
				thing.GetComponent<TriggerMovement> ().MoveIn ();
			} else if (thing.GetComponent<LoadLevelOnTrigger> ()) {
				thing.GetComponent<LoadLevelOnTrigger> ().PointerIn ();
			} else {
				break;
			}
			Frames (2);
			return "";
		case "menu":
			Controller ("left").GetComponent<SteamVR_TrackedController> ().menuPressed = true;
			Engine.Frame ();
			Controller ("left").GetComponent<SteamVR_TrackedController> ().menuPressed = false;
			Engine.Frame ();
			return "";
		case "hit":
			if (!side || !thing || words.Length < 4 || !float.TryParse (words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
			Engine.Frame ();
			Hit (words[1], thing, number);
			return "";
		case "pad":
			if (!side || !thing) break;
			Transform controller = Controller (words[1]).transform;
			Vector3 rest = controller.position;
			SteamVR_Controller.Device device = Device (controller);
			controller.position = thing.transform.position;
			device.axis = Vector2.one;
			Frames (2);
			controller.position = rest;
			device.axis = new Vector2 (0, 0);
			return "";
		case "click":
			if (!side || !thing) break;
			Input.mousePosition = thing.transform.position - Camera.main.transform.position;
			Input.mouseButtonPressed = words[1] == "left" ? 0 : 1;
			Engine.Frame ();
			return "";
		case "wait":
			if (words.Length < 2 || !float.TryParse (words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
			Frames ((int)Math.Round (number / Time.deltaTime));
			return "";
		case "show":
			return string.Join (Environment.NewLine, Show ());
		}
		if (words.Length > 1 && !thing && words[0] != "wait") return "nothing called " + words[words.Length > 2 ? 2 : 1] + " is in view; skipped";
		return "cannot do \"" + line.Trim () + "\"; the actions: select NAME, menu, hit left|right NAME SPEED, pad left|right NAME, click left|right NAME, wait SECONDS, show";
	}

	static GameObject Controller (string side) {
		return GameObject.Find (side == "left" ? "LeftController" : "RightController");
	}

	static SteamVR_Controller.Device Device (Transform controller) {
		return SteamVR_Controller.Input ((int)controller.GetComponent<SteamVR_TrackedObject> ().index);
	}

	/// <summary>
	/// The hand, or the tip while the controllers show, touches the side of the thing that faces it,
	/// at the speed given, for a frame; then the controller is back at rest and still.
	/// </summary>
	static void Hit (string side, GameObject thing, float speed) {
		Transform controller = Controller (side).transform;
		string prefix = side == "left" ? "Left" : "Right";
		Collider part = (GameObject.Find (prefix + "Hand") ?? GameObject.Find (prefix + "Tip")).GetComponent<Collider> ();
		Collider target = thing.GetComponent<Collider> ();
		Vector3 at = thing.transform.position, from = part.transform.position;
		Vector3 contact = at + (from - at).normalized * ((target ? target.radius : 0) + part.radius) * 0.9f;
		Vector3 rest = controller.position;
		SteamVR_Controller.Device device = Device (controller);
		controller.position = rest + contact - from;
		device.velocity = (at - from).normalized * speed;
		Engine.Frame ();
		controller.position = rest;
		device.velocity = Vector3.zero;
	}

	/// <summary>
	/// What a player would see and hear now, a line each.
	/// </summary>
	static IEnumerable<string> Show () {
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<Transform> ().Select (t => t.gameObject)) {
			if (g.GetComponent<Text> ()) yield return g.name + ": " + g.GetComponent<Text> ().text + " " + g.GetComponent<Text> ().color;
			if (g.GetComponent<TextMesh> ()) yield return g.name + ": " + g.GetComponent<TextMesh> ().text + " " + g.GetComponent<TextMesh> ().color;
			MeshRenderer mesh = g.GetComponent<MeshRenderer> ();
			if (mesh && mesh.enabled) yield return g.name + " " + mesh.material.color;
			if (g.GetComponent<TrailRenderer> () && g.GetComponent<TrailRenderer> ().time > 0) yield return g.name + " trail " + g.GetComponent<TrailRenderer> ().time;
			AudioSource sound = g.GetComponent<AudioSource> ();
			if (sound && sound.isPlaying) yield return g.name + " sound at volume " + sound.volume.ToString ("0.00");
			SteamVR_LaserPointer laser = g.GetComponent<SteamVR_LaserPointer> ();
			if (laser) yield return "laser thickness " + laser.thickness;
			SteamVR_TrackedObject tracked = g.GetComponent<SteamVR_TrackedObject> ();
			if (tracked) yield return g.name + " pulse " + Device (g.transform).lastPulse;
		}
	}
}
