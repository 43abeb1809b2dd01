/*
 * Draws the music volume slider, keeps the volume in PlayerPrefs, and routes track switching to
 * the spawner, the queue and the song display.
 */
using UnityEngine;

public class myGUI : MonoBehaviour {

	[HideInInspector]
	public Rect rcMusic;

	public GUISkin skin;

	public float MusicVolume = 1f;
	private float curMusicVolume;

	public NotController mc_NotController;
	public Ringtons mc_Ringtons;
	public RemovNot mc_RemovNot;
	public Song mc_Song;

	void Start()
	{
		float x = Screen.width, y = Screen.height;
		// One unit is 1% of the screen: on 800x480, rcMusic sits at (32, 26.4) and measures
		// 181.875 by 18.
		x /= 100; y /= 100;
		rcMusic = new Rect(x*4, y*5.5f, x*22.734375f, y*3.75f);

		int top = (int)(y * 3.625f);
		skin.horizontalSlider.padding.top = -top;
		skin.horizontalSlider.fixedHeight = y * 1.125f;
		skin.horizontalSliderThumb.fixedWidth = x * 5.15625f;
		skin.horizontalSliderThumb.fixedHeight = skin.horizontalSliderThumb.fixedWidth;

		// Passes the slider's top edge to any SetMvY handler on this GameObject.
		SendMessage("SetMvY", rcMusic.y);

		if(PlayerPrefs.HasKey("MusicVolume"))
		{
			MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
			AudioListener.volume = MusicVolume;
		}

		AndroidPurchases.Load();
	}

	void OnDestroy() {
		AndroidPurchases.StopInAppBilling();
	}

	void Update () {
	
	}

	void OnGUI()
	{
		GUI.skin = skin;

		MusicVolume = GUI.HorizontalSlider (rcMusic, MusicVolume, 0.0f, 1.0f);
		// curMusicVolume starts at 0, so a nonzero volume is also saved and applied on the first
		// OnGUI.
		if (curMusicVolume != MusicVolume) {
			curMusicVolume = MusicVolume;
			PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
			AudioListener.volume = MusicVolume;
		}
	}

	public void SoundNext(string direction)
	{
		if(direction == "Left")
			mc_Ringtons.NextRington(-1);
		if(direction == "Right")
			mc_Ringtons.NextRington(1);

		// SwitchingTrack runs last; it stops the old spawning and restarts it after 1 s.
		AllClass.PlaySound = false;
		mc_RemovNot.Clear();
		AllClass.MoveNot = true;
		mc_Song.OnSong();
		mc_NotController.SwitchingTrack();
	}

	public void Like()
	{
		Application.OpenURL("market://details?id=com.AlriTix.Piano");
	}

	public void DonateAPI()
	{
		AndroidPurchases.PurchaseItem ("donate");
	}
}
