// Stand-in for the SteamVR plugin. It is not SteamVR: it holds only the members that src/, the example
// and the tests call. The host (example/) plays the VR runtime: it sets each device's velocity and
// trackpad axis, and each tracked controller's menu button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Valve.VR {
	public enum EVRButtonId {
		k_EButton_Axis0 = 32,
		k_EButton_Axis1 = 33
	}
}

public class SteamVR_Controller {
	static readonly Dictionary<int, Device> devices = new Dictionary<int, Device> ();

	public static Device Input (int deviceIndex) {
		if (!devices.ContainsKey (deviceIndex)) devices[deviceIndex] = new Device { index = (uint)deviceIndex };
		return devices[deviceIndex];
	}

	public class Device {
		public uint index;
		public Vector3 velocity;
		public Vector2 axis;
		public ushort lastPulse;

		public Vector2 GetAxis (Valve.VR.EVRButtonId buttonId) { return axis; }
		public void TriggerHapticPulse (ushort durationMicroSec, Valve.VR.EVRButtonId buttonId) { lastPulse = durationMicroSec; }
	}
}

public class SteamVR_TrackedObject : MonoBehaviour {
	public enum EIndex {
		Device1 = 1,
		Device2
	}

	public EIndex index;
}

public class SteamVR_TrackedController : MonoBehaviour {
	public bool menuPressed;
}

public class SteamVR_LaserPointer : MonoBehaviour {
	public float thickness;
}

public class SteamVR_LoadLevel : MonoBehaviour {
	public string levelName;

	public void Trigger () { SceneManager.LoadScene (levelName); }
}

public class SteamVR_Camera : MonoBehaviour {
}
