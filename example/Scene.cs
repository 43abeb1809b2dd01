/*
 * Builds the game's objects in code, wires their components to one another and loads the tracks
 * file into the piano's Ringtons. It then turns each typed action into a message, a queued key, a
 * slider drag or some frames of the engine. Objects are placed by local position, and sprites are
 * tk2dSprite components given a chosen alpha. Act counts 60 frames a second, so N seconds become N
 * × 60 calls of Engine.Frame, and a false from Engine.Frame ends the run. Show only reads state
 * and advances no frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene the scripts imply, as a Unity scene would hold it (art is names
/// only), and turns a player's typed actions into the taps, touches and keys the engine delivers.
/// </summary>
public class Scene {
	/// <summary>
	/// A key's index here is also its index in keyX, Core.Piano, Notes.Description and the
	/// Allocation lists. The first nine are naturals and the rest are sharps.
	/// </summary>
	public static readonly string[] NoteNames = { "C", "D", "E", "F", "G", "A", "H", "C1", "D1", "C#", "D#", "F#", "G#", "A#", "C1#" };
	// The keys' x: naturals side by side, sharps between them.
	static readonly float[] keyX = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 0.5f, 1.5f, 3.5f, 4.5f, 5.5f, 7.5f };

	public MeinMenu Menu;
	public myGUI Gui;
	public Song Song;
	public Core Core;
	public NotController Notes;
	public Allocation Allocation;
	public RemovNot Remov;
	public BackgroundMove Background;
	public Dictionary<string, tk2dButton> Keys = new Dictionary<string, tk2dButton> ();

	public Scene (string tracksFile) {
		Object ("Main Camera", 0, 0).AddComponent<Camera> ();

		// The menu starts at this height. The tests expect play to slide it to 0 and escape to
		// bring it back here.
		GameObject menu = Object ("Menu", 0, 0.967258f);
		Menu = menu.AddComponent<MeinMenu> ();
		Gui = menu.AddComponent<myGUI> ();
		Song = menu.AddComponent<Song> ();
		// Offsets from the menu: the labels show in the menu, the line and the banner in the game.
		Menu.Line = Sprite ("Line", 0, 0.9f, menu, 0f);
		Menu.Game = Sprite ("GameLabel", -0.5f, -0.5f, menu, 1f);
		Menu.Game.SetSprite (6);
		Menu.Donate = Sprite ("DonateLabel", 0.5f, -0.5f, menu, 1f);
		Menu.Donate.SetSprite (4);
		Song.sp_Song = Sprite ("sp_Song", -0.1f, 0.5f, menu, 0f);
		Song.sp_Numbert = Sprite ("sp_Numbert", 0.1f, 0.5f, menu, 0f);
		Gui.skin = new GUISkin ();

		GameObject piano = Object ("Piano", 0, -0.8f);
		piano.tag = "Piano";
		Core = piano.AddComponent<Core> ();
		Core.mc_Ringtons = piano.AddComponent<Ringtons> ();
		// Each non-blank line is one track: its name, then note and delay pairs, so "one C 0.5 G
		// 0.5" gives two notes. A trailing word with no delay is dropped by the i + 1 bound, and a
		// delay that is not a number makes float.Parse throw. InvariantCulture reads "0.5" the
		// same under any locale.
		foreach (string line in File.ReadAllLines (tracksFile)) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			Track track = new Track { nameTrack = w [0] };
			for (int i = 1; i + 1 < w.Length; i += 2)
				track.listNotes.Add (new Note { nameNote = w [i], delayTime = float.Parse (w [i + 1], CultureInfo.InvariantCulture) });
			Core.mc_Ringtons.listTracks.Add (track);
		}

		GameObject game = Object ("Game", 0, -0.3f);
		Trigger (game, 3.6f);
		Allocation = game.AddComponent<Allocation> ();
		Remov = game.AddComponent<RemovNot> ();
		Allocation.Button = Sprite ("SelButton", 0, -0.8f, null, 1f);
		Allocation.Not = Sprite ("SelNot", 0, 0.2f, null, 1f);
		Allocation.Button.gameObject.SetActive (false);
		Allocation.Not.gameObject.SetActive (false);

		GameObject controller = Object ("NotController", 0, 0);
		Notes = controller.AddComponent<NotController> ();
		Notes.mc_Song = Song;
		Notes.mc_Ringtons = Core.mc_Ringtons;
		Notes.Game = game;
		// The falling-note template is a prefab, so it is out of Engine.objects. It gets a
		// 0.1-wide trigger and a child sprite.
		MoveNot note = Prefab ("Not").AddComponent<MoveNot> ();
		note.Sprite = note.gameObject.AddComponent<tk2dSprite> ();
		Trigger (note.gameObject, 0.1f);
		note.becSprite = Sprite ("Bec", 0, 0, note.gameObject, 0f);
		// The child sprite is taken out of Engine.objects too, so the template's child is no more
		// part of the scene than the template itself.
		Engine.objects.Remove (note.becSprite.gameObject);
		Notes.x = note.gameObject;
		Notes.Effect = Prefab ("Effect");
		Notes.Effect.AddComponent<ParticleSystem> ();

		Core.Piano = new List<tk2dButton> ();
		for (int i = 0; i < NoteNames.Length; i++) {
			string n = NoteNames [i];
			// C (keyX 0) sits at -1.58, C# (0.5) at -1.3825 and C1# (7.5) at 1.3825, so the keys
			// centre on 0. Naturals sit at y -0.8 and sharps 0.1 higher.
			float x = -1.58f + keyX [i] * 0.395f, y = i < 9 ? -0.8f : -0.7f;
			tk2dButton key = Sprite (n, x, y, null, 1f).gameObject.AddComponent<tk2dButton> ();
			key.sp_Up = n + "_up";
			key.sp_Down = n + "_down";
			key.GetComponent<tk2dSprite> ().SetSprite (key.sp_Up);
			key.SoundDown = new AudioClip { name = n };
			Keys [n] = key;
			Core.Piano.Add (key);
			// Each key gets a 0.1-wide trigger in its own column at y -0.5, which points back at
			// the key.
			KeyDown keyDown = Object ("KeyDown " + n, x, -0.5f).AddComponent<KeyDown> ();
			Trigger (keyDown.gameObject, 0.1f);
			keyDown.Key = key;
			// Type is 0 for naturals and 1 for sharps. The colour runs from (1, 0, 0.5) for C to
			// (0, 1, 0.5) for C1#, in steps of 1/14.
			Notes.Description.Add (new NotDownDescription { posX = x, Type = i < 9 ? 0 : 1, color = new Color (1f - i / 14f, i / 14f, 0.5f, 1f) });
			Allocation.selButton.Add (i);
			Allocation.selNot.Add (20 + i);
		}

		// The menu and the GUI share one NotController and one RemovNot. The GUI also shares the
		// piano's Ringtons and the menu's Song.
		Menu.mc_GUI = Gui;
		Menu.mc_NotController = Gui.mc_NotController = Notes;
		Menu.mc_RemovNot = Gui.mc_RemovNot = Remov;
		Gui.mc_Ringtons = Core.mc_Ringtons;
		Gui.mc_Song = Song;

		Background = Object ("Background", 0, 0).AddComponent<BackgroundMove> ();
		Background.BecPege_1 = Sprite ("Tile1", 0, 0, null, 1f).transform;
		// The second tile starts 6.38 to the right of the first, and the background test expects
		// that gap to hold when the tiles leapfrog.
		Background.BecPege_2 = Sprite ("Tile2", 6.38f, 0, null, 1f).transform;
		Background.speed = 1f;
	}

	/// <summary>
	/// The parent is set before the local position. So x and y are offsets from the parent when
	/// there is one, and world coordinates otherwise.
	/// </summary>
	static GameObject Object (string name, float x, float y, GameObject parent = null) {
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3 (x, y);
		return o;
	}

	static tk2dSprite Sprite (string name, float x, float y, GameObject parent, float alpha) {
		tk2dSprite s = Object (name, x, y, parent).AddComponent<tk2dSprite> ();
		s.color = new Color (1f, 1f, 1f, alpha);
		return s;
	}

	static void Trigger (GameObject o, float width) {
		// A box width wide and 0.05 high, around the object's position.
		o.AddComponent<Collider> ().size = new Vector3 (width, 0.05f);
	}

	/// <summary>A prefab is no part of the scene until instantiated.</summary>
	static GameObject Prefab (string name) {
		GameObject o = Object (name, 0, 2);
		Engine.objects.Remove (o);
		return o;
	}

	/// <summary>
	/// One action a line; false once the game has quit.
	/// </summary>
	public bool Act (string line) {
		// value is the last word read as a number. It is 0 when the line has one word or the last
		// word is not a number, since TryParse leaves 0 on failure; "key C" therefore has value 0.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float.TryParse (w.Length > 1 ? w [w.Length - 1] : "", NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
		switch (w.Length == 0 ? "" : w [0]) {
		case "play": Menu.SendMessage ("Play"); break;
		case "left": Gui.SendMessage ("SoundNext", "Left"); break;
		case "right": Gui.SendMessage ("SoundNext", "Right"); break;
		case "auto": Notes.SendMessage ("SoundPlay"); break;
		case "replay": Notes.SendMessage ("Replay"); break;
		case "listen": Core.SendMessage ("SoundPlay"); break;
		case "like": Gui.SendMessage ("Like"); break;
		case "donate": Gui.SendMessage ("DonateAPI"); break;
		// The escape key is queued for the frame that the Engine.Frame call after the switch runs.
		case "esc": Input.down.Add (KeyCode.Escape); break;
		// GUI.HorizontalSlider uses this drag only while the slider's rectangle lies within the
		// screen's height.
		case "volume": GUI.drag = value; break;
		// Show and unknown actions return without a frame. Every case that breaks runs exactly one
		// frame at the end.
		case "show": Show (); return true;
		case "wait": return Run (value);
		case "key":
			// Held: pressed every frame, as a finger on the key.
			for (int frame = 0; frame == 0 || frame < value * 60; frame++) {
				Keys [w [1]].Press ();
				if (!Engine.Frame ())
					return false;
			}
			return true;
		default: Console.WriteLine ("actions: play left right auto replay listen like donate esc show, key NOTE [SECONDS], volume V, wait SECONDS"); return true;
		}
		return Engine.Frame ();
	}

	/// <summary>
	/// Runs seconds × 60 frames, rounded up: "wait 0.02" gives 1.2, so frames 0 and 1 run. Zero or
	/// negative seconds run none. Returns false at the first frame that reports the game has quit.
	/// </summary>
	bool Run (float seconds) {
		for (int frame = 0; frame < seconds * 60; frame++)
			if (!Engine.Frame ())
				return false;
		return true;
	}

	/// <summary>What the screen shows: each visible sprite, then the slider.</summary>
	void Show () {
		// Camera.main is the first object in Engine.objects that has a Camera. Sees maps each
		// position onto the 1280 × 720 screen and keeps only those on it.
		Camera camera = Camera.main;
		foreach (GameObject o in Engine.objects) {
			tk2dSprite s = o.GetComponent<tk2dSprite> ();
			Vector3 p = o.transform.position;
			if (s != null && o.activeInHierarchy && camera.Sees (p))
				Console.WriteLine (FormattableString.Invariant ($"{o.name}: sprite {s.spriteName ?? s.spriteId.ToString ()} at ({p.x:0.00}, {p.y:0.00}) alpha {s.color.a:0.00}"));
		}
		// The slider is printed even when it is off screen; before play its y is negative.
		Rect r = Gui.rcMusic;
		Console.WriteLine (FormattableString.Invariant ($"slider at ({r.x:0}, {r.y:0}) size {r.width:0} x {r.height:0} value {Gui.MusicVolume:0.00}"));
	}
}
