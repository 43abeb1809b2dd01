/*
 * Slides the menu between a resting y of 0.967258 and 0 at 2.5 units per second, fading Line in on
 * the way down and out on the way up. Play starts the descent; on reaching 0 the track is switched
 * on through NotController.SwitchingTrack and OnSong is sent. Escape quits from the menu;
 * otherwise it stops the track, clears notes and slides back up. Start registers a GA user once,
 * remembered in PlayerPrefs, and swaps two sprites for Russian, Ukrainian or Belarusian systems.
 */
using UnityEngine;

public class MeinMenu : MonoBehaviour {
	private const float stepColor = 0.025f;
	public tk2dSprite Line;
	private bool down;
	private bool up;
	private bool menu = true;
	private Color color = new Color (1f, 1f, 1f, 0f);
	public myGUI mc_GUI;
	public NotController mc_NotController;
	public RemovNot mc_RemovNot;
	public tk2dSprite Game;
	public tk2dSprite Donate;
	private float mvY;
	private float zeroP;
	private void Start () {
		if (!PlayerPrefs.HasKey ("GA")) {
			GA.API.User.NewUser(GA_User.Gender.Female, 1981, 7);
			PlayerPrefs.SetInt ("GA", 1);
		}
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Belarusian){
			Game.SetSprite (7);
			Donate.SetSprite (5);
		}
		zeroP = Camera.main.WorldToScreenPoint (Vector3.zero).y;
	}
	
	private void Update () {
		if (down) MenuDown ();
		if (up) MenuUp ();
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (menu) Application.Quit();
			mc_NotController.StopTreck();
			mc_RemovNot.Clear();
			up = true;
		}
			
	}
	
	private void MenuDown () {
		transform.position -= new Vector3 (0f, 2.5f * Time.deltaTime);
		// zeroP minus the menu's current screen y is how far it has moved on screen, so the GUI
		// rect follows it from mvY.
		mc_GUI.rcMusic.y = mvY + (zeroP - Camera.main.WorldToScreenPoint (transform.position).y);
		// Alpha steps per frame rather than per second: 0.025 per frame reaches full after 40
		// frames.
		color.a += stepColor;
		Line.color = color;
		if (transform.position.y <= 0f){
			down = false;
			menu = false;
			color.a = 1f;
			Line.color = new	Color (1f, 1f, 1f, 1f);
			mc_NotController.SwitchingTrack ();
			SendMessage ("OnSong");
			mc_GUI.rcMusic.y = mvY;
			transform.position = new Vector3 (transform.position.x, 0f, transform.position.z);
		}
	}
	
	private void MenuUp () {
		transform.position += new Vector3 (0f, 2.5f * Time.deltaTime);
		mc_GUI.rcMusic.y = mvY + (zeroP - Camera.main.WorldToScreenPoint (transform.position).y);
		color.a -= stepColor;
		Line.color = color;
		if (transform.position.y >= 0.967258f){
			up = false;
			menu = true;
			color.a = 0f;
			Line.color = new	Color (1f, 1f, 1f, 0f);
			transform.position = new Vector3 (transform.position.x, 0.967258f, transform.position.z);
		}
	}
	
	public void SetMvY (float y) {
		mvY = y;
		mc_GUI.rcMusic.y = -100;
	}
	
	public void Play () {
			down = true;
	}
}
