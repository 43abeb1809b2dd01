// Stand-in for the Unity engine's values and services, written from what src/ calls: a 1280 x 720
// screen, an orthographic camera, prefs in a file, and sound, URLs and quitting printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 ();

		public Vector3 (float x, float y, float z = 0f) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion ();
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class HideInInspector : Attribute {
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum KeyCode { Escape }

	public enum SystemLanguage { English, Russian, Ukrainian, Belarusian }

	/// <summary>
	/// A box of this size around its object's position.
	/// </summary>
	public class Collider : Component {
		public Vector3 size;
	}

	public class ParticleSystem : Component {
		public Color startColor;
	}

	public class AudioClip : Object {
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	/// <summary>
	/// Stands in for the sound device: a sound is printed.
	/// </summary>
	public class AudioSource : Behaviour {
		public bool playOnAwake = true;

		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine ("sound " + clip.name + " at volume " + AudioListener.volume);
		}
	}

	/// <summary>
	/// Orthographic, orthographicSize units from its centre to the top of the screen.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 1f;

		public static Camera main { get { return Engine.objects.Select (o => o.GetComponent<Camera> ()).First (c => c != null); } }

		public Vector3 WorldToScreenPoint (Vector3 p) {
			float pixels = Screen.height / 2f / orthographicSize;
			Vector3 d = p - transform.position;
			return new Vector3 (Screen.width / 2f + d.x * pixels, Screen.height / 2f + d.y * pixels, d.z);
		}

		public bool Sees (Vector3 p) {
			Vector3 s = WorldToScreenPoint (p);
			return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Time {
		public static float deltaTime = 1f / 60f;
		public static float time;
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The host adds the keys pressed in the coming frame.
	/// </summary>
	public static class Input {
		public static HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}
	}

	public class RectOffset {
		public int top;
	}

	public class GUIStyle {
		public RectOffset padding = new RectOffset ();
		public float fixedWidth, fixedHeight;
	}

	public class GUISkin : Object {
		public GUIStyle horizontalSlider = new GUIStyle (), horizontalSliderThumb = new GUIStyle ();
	}

	public static class GUI {
		public static GUISkin skin;
		/// <summary>The value the host has the player drag a slider to in the coming frame.</summary>
		public static float? drag;

		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue) {
			bool onScreen = position.y >= 0 && position.y + position.height <= Screen.height;
			return drag.HasValue && onScreen ? Math.Clamp (drag.Value, leftValue, rightValue) : value;
		}
	}

	public static class Application {
		public static bool quitting;

		/// <summary>From LANG: ru, uk and be; anything else is English.</summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable ("LANG") ?? "";
				return lang.StartsWith ("ru") ? SystemLanguage.Russian : lang.StartsWith ("uk") ? SystemLanguage.Ukrainian : lang.StartsWith ("be") ? SystemLanguage.Belarusian : SystemLanguage.English;
			}
		}

		/// <summary>The run ends after this frame.</summary>
		public static void Quit () {
			quitting = true;
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("open " + url);
		}
	}

	/// <summary>
	/// Kept in a file, a key and its value a line, whose path the host sets.
	/// </summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Load () {
			return File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
		}

		static void Set (string key, IFormattable value) {
			Dictionary<string, string> prefs = Load ();
			prefs [key] = value.ToString (null, CultureInfo.InvariantCulture);
			File.WriteAllLines (path, prefs.Select (p => p.Key + "\t" + p.Value));
		}

		public static bool HasKey (string key) {
			return Load ().ContainsKey (key);
		}

		public static void SetInt (string key, int value) {
			Set (key, value);
		}

		public static void SetFloat (string key, float value) {
			Set (key, value);
		}

		public static float GetFloat (string key) {
			return float.Parse (Load () [key], CultureInfo.InvariantCulture);
		}
	}
}
