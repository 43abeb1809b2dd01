/*
 * Shows the song number and fades both sprites out after OnSong.
 */
using UnityEngine;

public class Song : MonoBehaviour {

	public tk2dSprite sp_Song, sp_Numbert;

	private Color color = new Color(1f, 1f, 1f, 0f);

	void Start () {
	}

	void Update () {
		if(color.a > 0f)
		{
			// Starting from alpha 1, a step of 0.01 per frame fades the sprites out over 100
			// frames.
			color.a -= 0.01f;
			sp_Song.color = color;
			sp_Numbert.color = color;
		}
	}

	public void OnSong()
	{
		color.a = 1f;
		// Ringtons.SongNumber is one-based.
		sp_Numbert.SetSprite(Ringtons.SongNumber.ToString());
	}
}
