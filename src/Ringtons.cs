/*
 * Holds the track list and a static index into it, so every Ringtons instance shares the selected
 * track.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Note
{
	public float delayTime = 0.0f;
	public string nameNote = string.Empty;
}

[System.Serializable]
public class Track
{
	public string nameTrack = string.Empty;
	public List<Note> listNotes = new List<Note>();
}

public class Ringtons : MonoBehaviour {

	public List<Track> listTracks = new List<Track>();

	private static int idTrack = 0;
	public static int SongNumber{get{return idTrack+1;}}

	public void NextRington(int i)
	{
		// The index wraps at either end: with 3 tracks, -1 from 0 gives 2 and +1 from 2 gives 0.
		idTrack += i;
		if(idTrack < 0)
		{
			idTrack = listTracks.Count-1;
		}
		else if(idTrack > listTracks.Count-1)
		{
			idTrack = 0;
		}
	}

	public Track GetRington()
	{
		return listTracks[idTrack];
	}
}
