/*
 * Drives the example scene through typed actions and checks what the game shows, sounds and saves.
 * Each test gets a fresh instance: console output goes to a StringWriter, PlayerPrefs go to a new
 * temp file, and Restart rebuilds the scene after resetting the static state a new process would
 * start with. Time passes only through "wait" and "key" actions at 60 frames a second. Sounds,
 * billing and analytics are checked by searching the captured output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example's scene through the engine stand-in's frames, as a player would.
/// Track 1 is "C C G G A A G", 0.5 s apart; track 3 has only sharps.
/// </summary>
public class GameTests {
	/// <summary>
	/// Holds everything the stubs print since the test began; Sounds and the text assertions search
	/// it.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	Scene scene;

	public GameTests () {
		Console.SetOut (output);
		// The temp file is kept across Restart, so saved values outlive a run as they would
		// outlive a process.
		PlayerPrefs.path = Path.GetTempFileName ();
		Restart ();
	}

	/// <summary>A new run of the game: statics as a new process has them, the same PlayerPrefs.</summary>
	void Restart () {
		// Empties Engine.objects so none of the previous run's objects remain when the new scene
		// is built.
		Engine.objects.Clear ();
		Application.quitting = false;
		AudioListener.volume = 1f;
		AllClass.PlaySound = false;
		AllClass.MoveNot = true;
		// idTrack and the button events are private statics, so reflection resets them. Nulling
		// the events drops handlers added by an earlier run or test.
		typeof (Ringtons).GetField ("idTrack", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, 0);
		foreach (string e in new[] { "ButtonDownEvent", "ButtonUpEvent", "ButtonAutoFireEvent" })
			typeof (tk2dButton).GetField (e, BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		scene = new Scene (Path.Combine (AppContext.BaseDirectory, "tracks.txt"));
		// One frame, as Program runs before reading input, so start-up work is done before any
		// action.
		Engine.Frame ();
	}

	void Act (params string[] actions) {
		foreach (string a in actions)
			scene.Act (a);
	}

	/// <summary>The current track as a tune longer than the pool: 45 Cs, then D E F G A.</summary>
	void LongTune () {
		// The index is Math.Max(0, i - 44): i from 0 to 44 gives C, i = 45 gives D and i = 49
		// gives A. The 45 Cs fill the 45-note pool, so D can fall only after a C is freed.
		scene.Core.mc_Ringtons.GetRington ().listNotes = Enumerable.Range (0, 50).Select (i => new Note { nameNote = Scene.NoteNames [Math.Max (0, i - 44)], delayTime = 0.5f }).ToList ();
	}

	/// <summary>
	/// The pool holds every note object; only the active ones count as falling.
	/// </summary>
	List<MoveNot> Falling { get { return scene.Notes.ListNotDown.Where (n => n.Active).ToList (); } }
	bool Highlighted { get { return scene.Allocation.Button.gameObject.activeSelf; } }

	string[] Sounds () {
		// Matches lines such as "sound C at volume 1" printed by AudioSource.PlayOneShot and
		// returns the clip names in order.
		return Regex.Matches (output.ToString (), "sound (\\S+)").Select (m => m.Groups [1].Value).ToArray ();
	}

	[Fact]
	public void StartUpBuildsThePoolRegistersOnceAndLocalisesTheLabels () {
		// All 45 pooled notes are free before play. rcMusic starts at y -100, so in the menu the
		// slider is off screen.
		Assert.Equal (45, scene.Notes.ListNotDown.Count);
		Assert.Equal (45, AllClass.NumberFreeMusic);
		Assert.Equal (new Rect (51.2f, -100f, 291f, 27f), scene.Gui.rcMusic);
		Assert.Contains ("billing loaded", output.ToString ());
		Assert.Equal (6, scene.Menu.Game.spriteId);
		string lang = Environment.GetEnvironmentVariable ("LANG");
		// Application.systemLanguage reads LANG on each use. LANG is restored right after Restart
		// so later tests keep their language. Under Ukrainian the labels take ids 7 and 5 in place
		// of 6 and 4.
		Environment.SetEnvironmentVariable ("LANG", "uk_UA.UTF-8");
		Restart ();
		Environment.SetEnvironmentVariable ("LANG", lang);
		Assert.Single (Regex.Matches (output.ToString (), "new user Female, born 1981"));
		Assert.Equal (7, scene.Menu.Game.spriteId);
		Assert.Equal (5, scene.Menu.Donate.spriteId);
	}

	[Fact]
	public void PlaySlidesTheMenuDownThenStartsTheTrackASecondLater () {
		// 0.2 s is 12 frames: the menu is between 0.967258 and 0, and the line is part way through
		// fading in.
		Act ("play", "wait 0.2");
		Assert.InRange (scene.Menu.transform.position.y, 0.1f, 0.9f);
		Assert.InRange (scene.Menu.Line.color.a, 0.1f, 0.9f);
		Act ("wait 0.3");
		Assert.Equal (0f, scene.Menu.transform.position.y);
		Assert.Equal (1f, scene.Menu.Line.color.a);
		Assert.Equal ("1", scene.Song.sp_Numbert.spriteName);
		Assert.InRange (scene.Song.sp_Numbert.color.a, 0.5f, 0.99f);
		Assert.Equal (39.6f, scene.Gui.rcMusic.y, 3);
		Assert.Empty (Falling);
		Act ("wait 1");
		Assert.Equal (7, Falling.Count);
	}

	[Fact]
	public void EscapeInTheGameStopsAndRaisesTheMenuAndInTheMenuQuits () {
		// The long tune keeps notes falling at 3 s, so escape has notes to clear.
		LongTune ();
		Act ("play", "wait 3");
		Assert.True (Highlighted);
		Act ("esc", "wait 0.5");
		Assert.Empty (Falling);
		Assert.Empty (scene.Remov.Not);
		Assert.False (Highlighted);
		Assert.Equal (0.967258f, scene.Menu.transform.position.y);
		// In the menu, escape quits: Act returns false and billing is stopped.
		Assert.False (scene.Act ("esc"));
		Assert.Contains ("billing stopped", output.ToString ());
	}

	[Fact]
	public void TrackChoiceWrapsAtBothEndsAndRestartsTheNotes () {
		LongTune ();
		// left from track 1 wraps to track 3, and changing tracks stops auto play.
		Act ("play", "wait 1.5", "auto", "left");
		Assert.Equal ("3", scene.Song.sp_Numbert.spriteName);
		Assert.False (AllClass.PlaySound);
		Assert.Empty (Falling);
		Act ("wait 1.1");
		// Track 3 has only sharps, so its first note falls in C#'s column; right from track 3
		// wraps back to track 1.
		Assert.Equal (NotController.GetIdList ("C#"), Falling [0].idNot);
		Assert.Equal (6, Falling.Count);
		Assert.InRange (Falling [0].transform.position.y, 0.9f, 1.07f);
		Act ("right");
		Assert.Equal (1, Ringtons.SongNumber);
	}

	[Fact]
	public void NotesFallInTheirColumnsSpacedBySpeedTimesDelayAndFadeIn () {
		Act ("play", "wait 1.6");
		List<MoveNot> notes = Falling;
		List<Note> track = scene.Core.mc_Ringtons.GetRington ().listNotes;
		// Each falling note takes one note from the pool of 45.
		Assert.Equal (45 - track.Count, AllClass.NumberFreeMusic);
		for (int i = 0; i < track.Count; i++) {
			Assert.Equal (scene.Notes.Description [NotController.GetIdList (track [i].nameNote)].posX, notes [i].transform.position.x);
			Assert.Equal (17, notes [i].Sprite.spriteId);
			if (i > 0)
				Assert.Equal (0.8f * track [i - 1].delayTime, notes [i].transform.position.y - notes [i - 1].transform.position.y, 3);
		}
		Assert.InRange (notes [0].Sprite.color.a, 0.01f, 0.99f);
		// The first note is fading in while the seventh, higher up, still has alpha 0.
		Assert.Equal (0f, notes [6].Sprite.color.a);
		Act ("wait 0.3");
		Assert.Equal (1f, notes [0].Sprite.color.a);
		Act ("left", "wait 1.1");
		Assert.All (Falling, n => Assert.Equal (16, n.Sprite.spriteId));
		Act ("esc");
		Assert.Equal (45, AllClass.NumberFreeMusic);
		// A note whose turn comes while the pool is empty waits for a free one.
		LongTune ();
		// The 45 Cs use up the pool; pressing C frees one note, and the waiting D takes it.
		Act ("wait 0.5", "play", "wait 3", "key C", "wait 1");
		Assert.Contains (Falling, n => n.idNot == NotController.GetIdList ("D"));
	}

	[Fact]
	public void LearningWaitsAtTheKeysForTheHighlightedKey () {
		Act ("play", "wait 3");
		MoveNot first = Falling [0];
		float y = first.transform.position.y;
		Assert.True (Highlighted);
		// The highlight shows the first key's selButton id, which Scene set to 0.
		Assert.Equal (scene.Allocation.selButton [0], scene.Allocation.Button.spriteId);
		// A wrong key leaves the first note waiting at the same height.
		Act ("key D", "wait 0.5");
		Assert.True (first.Active);
		Assert.Equal (y, first.transform.position.y);
		Act ("key C");
		Assert.False (first.Active);
		Assert.False (Highlighted);
		// Engine.objects.Last() is taken to be the effect made for this hit. Its colour is C's
		// colour, (1, 0, 0.5, 1).
		Assert.Equal (scene.Notes.Description [0].color, Engine.objects.Last ().GetComponent<ParticleSystem> ().startColor);
		Assert.True (AllClass.MoveNot);
		// Held on: the second C comes to the hit line and its highlight hides until release.
		Act ("key C 0.4");
		Assert.False (Highlighted);
		Act ("wait 0.1");
		Assert.True (Highlighted);
	}

	[Fact]
	public void AutoPlayPressesTheKeysAsTheNotesReachThem () {
		Act ("play", "wait 2.45");
		Assert.True (Highlighted);
		// At 2.45 s the first note is already highlighted, and starting auto play clears the
		// highlight.
		Act ("auto");
		Assert.False (Highlighted);
		Act ("wait 4");
		// Auto play sounds all seven notes of track 1 in order and returns every note to the pool;
		// a second "auto" turns it off.
		Assert.Equal (new[] { "C", "C", "G", "G", "A", "A", "G" }, Sounds ());
		Assert.Equal (45, AllClass.NumberFreeMusic);
		Act ("auto");
		Assert.False (AllClass.PlaySound);
	}

	[Fact]
	public void ReplayClearsEverythingAndRestartsTheSameTrack () {
		Act ("play", "wait 3", "replay");
		Assert.Empty (Falling);
		Assert.False (Highlighted);
		Assert.Empty (scene.Remov.Not);
		Assert.Equal (0.99f, scene.Song.sp_Numbert.color.a, 3);
		Act ("wait 0.25");
		Assert.Equal (7, Falling.Count);
		Act ("wait 1.1");
		Assert.True (Highlighted);
		// Replayed while the tune waits for a free note, it starts over alone.
		LongTune ();
		// The second replay comes while the D still waits for a free note. Afterwards every
		// falling note has id 0, which is C.
		Act ("replay", "wait 1.1", "replay", "wait 0.25");
		Assert.All (Falling, n => Assert.Equal (0, n.idNot));
	}

	[Fact]
	public void AKeySoundsAndComesUpOnlyAfterTheLastPress () {
		var events = new List<string> ();
		tk2dButton.ButtonDownEvent += b => events.Add ("down " + b.name);
		tk2dButton.ButtonAutoFireEvent += b => events.Add ("auto " + b.name);
		tk2dButton.ButtonUpEvent += b => events.Add ("up " + b.name);
		tk2dSprite sprite = scene.Keys ["E"].GetComponent<tk2dSprite> ();
		// "key E" is one pressed frame. "key E 0.1" presses six more frames with no free frame
		// between, so the key stays down. The "wait 0.1" frames let it up: one down, six autos,
		// one up.
		Act ("key E");
		Assert.Equal (new[] { "E" }, Sounds ());
		Assert.Equal ("E_down", sprite.spriteName);
		Assert.Equal ("E", AllClass.NameNotDawn);
		Act ("key E 0.1");
		Assert.Equal ("E_down", sprite.spriteName);
		Act ("wait 0.1");
		Assert.Equal ("E_up", sprite.spriteName);
		Assert.Equal (new[] { "down E", "auto E", "auto E", "auto E", "auto E", "auto E", "auto E", "up E" }, events);
	}

	[Fact]
	public void ListenPlaysTheTrackOnTheKeysOnlyOnce () {
		// 1.2 s reaches the notes at 0, 0.5 and 1.0 s: C, C, G. A second listen after the track
		// has ended adds no sound.
		Act ("listen", "wait 1.2");
		Assert.Equal (new[] { "C", "C", "G" }, Sounds ());
		Act ("wait 3", "listen", "wait 4");
		Assert.Equal (new[] { "C", "C", "G", "G", "A", "A", "G" }, Sounds ());
	}

	[Fact]
	public void VolumeIsSetFromTheSliderOnScreenSavedAndRestored () {
		Act ("volume 0.3");
		// Before play rcMusic's y is -100, so GUI.HorizontalSlider ignores the drag and the volume
		// stays 1. After play the slider is on screen at y 39.6.
		Assert.Equal (1f, AudioListener.volume);
		Act ("play", "wait 0.5", "volume 0.3");
		Assert.Equal (0.3f, AudioListener.volume);
		Restart ();
		// The volume survives Restart through the PlayerPrefs file.
		Assert.Equal (0.3f, AudioListener.volume);
	}

	[Fact]
	public void LikeOpensTheStorePage () {
		Act ("like");
		Assert.Contains ("open market://details?id=", output.ToString ());
	}

	[Fact]
	public void DonateIsAskedOfBillingAndNotBought () {
		Act ("donate");
		Assert.Contains ("billing: donate not bought", output.ToString ());
	}

	[Fact]
	public void BackgroundTilesScrollLeftAndLeapfrog () {
		Transform one = scene.Background.BecPege_1, two = scene.Background.BecPege_2;
		Act ("wait 1");
		// At speed 1 a tile moves about one unit left in 60 frames.
		Assert.Equal (-1f, one.position.x, 1);
		one.position = new Vector3 (-8.49f, 0f);
		// "wait 0.02" runs two frames, after which tile one sits 6.38 to the right of tile two.
		Act ("wait 0.02");
		Assert.Equal (two.position.x + 6.38f, one.position.x, 3);
	}

	[Fact]
	public void GetIdListNumbersTheKeysAndGivesMinusOneForOtherNames () {
		for (int i = 0; i < Scene.NoteNames.Length; i++)
			Assert.Equal (i, NotController.GetIdList (Scene.NoteNames [i]));
		// Any name outside NoteNames gives -1.
		Assert.Equal (-1, NotController.GetIdList ("Menu"));
	}
}
