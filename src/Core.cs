/*
 * Plays the ringtone from mc_Ringtons by pressing the on-screen piano keys in order, and stores a
 * tapped note name while play mode is off. SoundPlay starts the Play coroutine, which maps each
 * note name to a Piano index (C to H give 0 to 6, C1 and D1 give 7 and 8, the five sharps give 9
 * to 14) and then waits that note's delayTime before the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Core : MonoBehaviour {
	public List<tk2dButton> Piano;
	public Ringtons mc_Ringtons ;
	private int playCount;
	private void Start () {
	}
	
	
	private void Update () {
	
	}
	
	/// <summary>
	/// playCount lets the tune start only once per Core; later calls do nothing.
	/// </summary>
	public void SoundPlay () {
		if (playCount == 0) {
			StartCoroutine (Play (mc_Ringtons.GetRington().listNotes));
			playCount++;
		}
	}

	IEnumerator Play (List < Note > notes) {
		foreach (Note note in notes) {
			if (note.nameNote == "C")
				Piano [0].Press ();
			if (note.nameNote == "D")
				Piano [1].Press ();
			if (note.nameNote == "E")
				Piano [2].Press ();
			if (note.nameNote == "F")
				Piano [3].Press ();
			if (note.nameNote == "G")
				Piano [4].Press ();
			if (note.nameNote == "A")
				Piano [5].Press ();
			if (note.nameNote == "H")
				Piano [6].Press ();
			if (note.nameNote == "C1")
				Piano [7].Press ();
			if (note.nameNote == "D1")
				Piano [8].Press ();
			if (note.nameNote == "C#")
				Piano [9].Press ();
			if (note.nameNote == "D#")
				Piano [10].Press ();
			if (note.nameNote == "F#")
				Piano [11].Press ();
			if (note.nameNote == "G#")
				Piano [12].Press ();
			if (note.nameNote == "A#")
				Piano [13].Press ();
			if (note.nameNote == "C1#")
				Piano [14].Press ();
			
			// A name that matches none of the checks presses nothing but still waits its delay.
			yield return new WaitForSeconds (note.delayTime);
		}
	}
	
	public void ButtoNote ( string nm){
		if (AllClass.PlaySound == false) {
			AllClass.NameNotDawn = nm;
		}
	}
}
