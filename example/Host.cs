using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part: it stands in for the phone and for what Unity would do around the scripts. It loads the main
/// layout, runs frames at a fixed step and acts on commands as the device (touches, keys), the physics engine
/// (pins knocked over, the ball's contacts) and the renderer (the text on screen).
/// </summary>
public class Host
{
	public const float FrameTime = 1f / 30f;

	public Host()
	{
		EngineHost.LoadScene("Main");
		Step();
	}

	/// <summary>Runs one command line; returns what it prints (screen), else null.</summary>
	public string Do(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return null;
		string arg = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "tap":
				Vector2 p = ScreenPoint(arg);
				EngineHost.SetFinger(0, p);
				Step();
				EngineHost.SetFinger(0, null);
				Step();
				break;
			case "touch":
			case "move":
				EngineHost.SetFinger(w.Length > 3 ? int.Parse(w[3]) : 0, new Vector2(F(w[1]), F(w[2])));
				Step();
				break;
			case "release":
				EngineHost.SetFinger(w.Length > 1 ? int.Parse(w[1]) : 0, null);
				Step();
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Step();
				break;
			case "wait":
				for (float t = F(w[1]); t > 0f; t -= FrameTime) Step();
				break;
			case "knock":
				Knock(w);
				break;
			case "roll":
				Roll(F(w[1]));
				break;
			case "hit":
				EngineHost.Contact(w.Length > 2 ? Obj(w[1]) : GameManager.Instance.BallCtrl.BallObj, Obj(w[w.Length - 1]));
				Step();
				break;
			case "leave":
				EngineHost.ContactExit(GameManager.Instance.BallCtrl.BallObj, Obj(arg));
				Step();
				break;
			case "screen":
				return Screen();
			case "sound":
				return Sound();
			case "pause":
				EngineHost.Pause(true);
				Step();
				EngineHost.Pause(false);
				Step();
				break;
			case "audio":
				Native.SoundResume = w[1] == "taken" ? 1 : 0;
				Step();
				break;
			case "quit":
				EngineHost.Quit();
				break;
			default:
				throw new ArgumentException("unknown command: " + w[0]);
		}
		return null;
	}

	public static void Step() { EngineHost.Step(FrameTime); }

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The active object of that name that shows on the screen (panels that share button names wait
	/// off screen), else the first active one.</summary>
	static GameObject Find(string name)
	{
		List<Camera> cams = Cameras();
		foreach (GameObject o in EngineHost.AllObjects())
			if (o.activeInHierarchy && o.name == name && Seen(cams, o.transform.position)) return o;
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		return go;
	}

	/// <summary>An active object by name, or the standing pin numbered 1..10.</summary>
	static GameObject Obj(string name)
	{
		int n;
		if (!int.TryParse(name, out n)) return Find(name);
		Transform[] pins = PinManager.GetPinEnable();
		if (pins == null || n < 1 || n > pins.Length || pins[n - 1] == null) throw new ArgumentException("no standing pin " + name);
		return pins[n - 1].gameObject;
	}

	/// <summary>Where an object's collider shows on the screen, through the UI camera.</summary>
	public static Vector2 ScreenPoint(string name)
	{
		GameObject go = Find(name);
		BoxCollider box = go.GetComponent<BoxCollider>();
		Vector3 world = go.transform.TransformPoint(box == null ? Vector3.zero : box.center);
		return GameManager.Instance.UICamera.WorldToScreenPoint(world);
	}

	/// <summary>Tips the standing pins numbered 1..10 over, as a rolling ball would.</summary>
	static void Knock(string[] w)
	{
		Transform[] pins = PinManager.GetPinEnable();
		for (int i = 1; i < w.Length; i++)
		{
			int n = int.Parse(w[i]) - 1;
			if (pins != null && n >= 0 && n < pins.Length && pins[n] != null)
				pins[n].localEulerAngles = new Vector3(90f, pins[n].localEulerAngles.y, 0f);
		}
	}

	/// <summary>The physics engine's part for the thrown ball: for that long, each frame, the ball moves by the
	/// velocity the game gave it, unless it is kinematic (nothing else is simulated: no gravity, no collisions).</summary>
	static void Roll(float seconds)
	{
		Rigidbody ball = GameManager.Instance.BallCtrl.BallObj.rigidbody;
		for (float t = seconds; t > 0f; t -= FrameTime)
		{
			if (!ball.isKinematic) ball.transform.position += ball.velocity * FrameTime;
			Step();
		}
	}

	/// <summary>What sounds now: each playing clip with its volume, and whether it loops (held while the audio
	/// listener is paused).</summary>
	public static string Sound()
	{
		StringBuilder sb = new StringBuilder(AudioListener.pause ? "audio paused\n" : "");
		foreach (GameObject go in EngineHost.AllObjects())
		{
			AudioSource src = go.GetComponent<AudioSource>();
			if (src == null || !go.activeInHierarchy) continue;
			foreach (AudioClip clip in src.Sounding())
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} volume {1:0.00}{2}", clip.name, src.volume, clip == src.clip && src.loop ? " loop" : ""));
		}
		return sb.ToString();
	}

	/// <summary>The text on screen: the text of every sprite font that shows (active, enabled, its renderer on, not
	/// clipped, not scaled to nothing, inside a camera's view), in scene order.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		List<Camera> cams = Cameras();
		foreach (GameObject go in EngineHost.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			exSpriteFont font = go.GetComponent<exSpriteFont>();
			Vector3 scale = go.transform.lossyScale;
			if (font != null && font.enabled && !font.clipped && (go.renderer == null || go.renderer.enabled) && Seen(cams, go.transform.position) && scale.x != 0f && scale.y != 0f && !string.IsNullOrEmpty(font.text))
				sb.AppendLine(go.name + ": " + font.text.Replace("\n", " / "));
		}
		return sb.ToString();
	}

	static List<Camera> Cameras()
	{
		List<Camera> cams = new List<Camera>();
		foreach (GameObject go in EngineHost.AllObjects())
			if (go.activeInHierarchy && go.camera != null) cams.Add(go.camera);
		return cams;
	}

	static bool Seen(List<Camera> cams, Vector3 p)
	{
		foreach (Camera c in cams)
		{
			Vector3 s = c.WorldToScreenPoint(p);
			if (s.z > 0f && s.x >= 0f && s.x <= UnityEngine.Screen.width && s.y >= 0f && s.y <= UnityEngine.Screen.height) return true;
		}
		return false;
	}
}
