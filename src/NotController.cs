/*
 * Spawns the current track's notes onto a fixed pool of MoveNot objects. Update waits out
 * TimeNewTrack and then starts the NewTrack coroutine. SwitchingTrack, Replay and StopTreck stop
 * that coroutine and reset any active pool objects, so one run never overlaps the next. GetIdList
 * maps a note name to the index used for Description and StartMove, and RemovNot applies the same
 * mapping to button names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotController : MonoBehaviour {

	public Song mc_Song;
	public Ringtons mc_Ringtons;

	public List<MoveNot> ListNotDown = new List<MoveNot>();
	public List<NotDownDescription> Description = new List<NotDownDescription>();

	private float TimeNewTrack = 1f;

	public GameObject Game;

	public GameObject x, Effect;
	public static GameObject st_Effect;

	private Transform LastNot;
	private float LastDi;

	private GameObject ob;

	void Start()
	{
		st_Effect = Effect;

		// i runs from 15 to 59, so 45 clones are made, named "15" to "59".
		for(int i = 15; i < 60; ++i)
		{
			ob = Instantiate(x, x.transform.position, Quaternion.identity) as GameObject;
			ob.name = i.ToString();
			ob.transform.parent = transform;
			ListNotDown.Add(ob.GetComponent<MoveNot>());
		}

		AllClass.Speed = 0.8f;
		AllClass.NumberFreeMusic = ListNotDown.Count;
	}

	void Update()
	{
		TimeNewTrack -= Time.deltaTime;
		if(TimeNewTrack <= 0f)
		{
			StartCoroutine(NewTrack());
			// Disabling the component stops only this countdown; the coroutine keeps running while
			// the component is disabled.
			enabled = false;
		}
	}

	public void SwitchingTrack()
	{
		StopAllCoroutines();
		foreach(MoveNot v in ListNotDown)
		{
			if(v.Active)
				v.SetToZero();
		}
		enabled = true;
		AllClass.MoveNot = true;
		TimeNewTrack = 1f;
	}

	public void Replay()
	{
		StopAllCoroutines();
		foreach(MoveNot v in ListNotDown)
		{
			if(v.Active)
				v.SetToZero();
		}
		Game.SendMessage("SetActive", false);
		Game.SendMessage("Clear");
		mc_Song.OnSong();
		enabled = true;
		AllClass.MoveNot = true;
		// Replay waits 0.2 s before notes start again, shorter than the 1 s delay in
		// SwitchingTrack.
		TimeNewTrack = 0.2f;
	}

	public void StopTreck()
	{
		StopAllCoroutines();
		foreach(MoveNot v in ListNotDown)
		{
			if(v.Active)
				v.SetToZero();
		}
		enabled = false;
	}

	public void SoundPlay()
	{
		if(!AllClass.PlaySound){
			AllClass.PlaySound = true;
			AllClass.MoveNot = true;
			AllClass.dopSpeed = 0.5f;
			// Zero makes the next Update start NewTrack at once, if the component is enabled.
			TimeNewTrack = 0f;
		}
		else{
			AllClass.PlaySound = false;
			AllClass.dopSpeed = 0f;
		}
	}

	IEnumerator NewTrack()
	{
		Vector3 pos = new Vector3(0f, 1.07f, 0f);
		LastNot = null;

		foreach(Note n in mc_Ringtons.GetRington().listNotes)
		{
			// After waiting for a free pool object, the next note goes LastDi above where the last
			// placed note has since moved, not at the old pos.y.
			if(LastNot != null && AllClass.NumberFreeMusic != 0)
			{
				pos.y = LastNot.position.y + LastDi;
				LastNot = null;
			}
			foreach(MoveNot m in ListNotDown)
			{
				if(AllClass.NumberFreeMusic == 0)
					break;

				if(!m.Active)
				{
					int id = GetIdList(n.nameNote);
					pos.x = Description[id].posX;
					m.StartMove(Description[id].color, pos, Description[id].Type, id);
					// This is the vertical gap to the next note: with Speed 0.8 and delayTime 0.5,
					// the next note spawns 0.4 higher.
					float di = AllClass.Speed * n.delayTime;
					pos.y += di;
					if(AllClass.NumberFreeMusic == 0)
					{
						LastDi = di;
						LastNot = m.gameObject.transform;
					}
					break;
				}
			}
			// Polls once a second until AllClass.NumberFreeMusic is nonzero again.
			while(AllClass.NumberFreeMusic == 0)
				yield return new WaitForSeconds(1f);
		}
	}

	public static void EffectShow(Vector3 pos, Color color)
	{
		// st_Effect is copied from Effect in Start so that this static method can spawn it.
		GameObject ob = Instantiate(st_Effect, pos, Quaternion.identity) as GameObject;
		ob.GetComponent<ParticleSystem>().startColor = color;
	}

	/// <summary>
	/// Returns 0 to 14 for the fifteen listed names and -1 for any other string.
	/// </summary>
	public static int GetIdList(string n)
	{
		if(n == "C")
			return 0;
		else if(n == "D")
			return 1;
		else if(n == "E")
			return 2;
		else if(n == "F")
			return 3;
		else if(n == "G")
			return 4;
		else if(n == "A")
			return 5;
		else if(n == "H")
			return 6;
		else if(n == "C1")
			return 7;
		else if(n == "D1")
			return 8;
		else if(n == "C#")
			return 9;
		else if(n == "D#")
			return 10;
		else if(n == "F#")
			return 11;
		else if(n == "G#")
			return 12;
		else if(n == "A#")
			return 13;
		else if(n == "C1#")
			return 14;

		return -1;
	}
}
