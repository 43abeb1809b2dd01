/*
 * Queues each MoveNot that enters this trigger, once only, and lets the player clear the queue in
 * order. Update moves the oldest note into curNot and passes its id to Allocation.SetActive. A
 * tk2dButton press whose name maps to that id resets the note.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemovNot : MonoBehaviour {

	private Allocation mc_Allocation;
	private MoveNot curNot;
	public List<MoveNot> Not = new List<MoveNot>();

	void Awake()
	{
		mc_Allocation = GetComponent<Allocation>();
	}

	void Start()
	{
		tk2dButton.ButtonDownEvent += HandleTk2dButtonButtonDownEvent;
	}

	void OnDestroy()
	{
		// Unsubscribing from the static event keeps it from calling into a destroyed component.
		tk2dButton.ButtonDownEvent -= HandleTk2dButtonButtonDownEvent;
	}

	void Update()
	{
		if(!AllClass.PlaySound && curNot == null && Not.Count > 0)
		{
			curNot = Not[0];
			Not.RemoveAt(0);
			mc_Allocation.SetActive(curNot.idNot);
		}
		else if(Not.Count > 0 && !Not[0].Active)
		{
			Not.RemoveAt(0);
		}
	}

	void HandleTk2dButtonButtonDownEvent (tk2dButton source)
	{
		if(curNot != null)
		{
			if(curNot.idNot == NotController.GetIdList(source.gameObject.name))
			{
				curNot.SetToZero();
				curNot = null;
				AllClass.MoveNot = true;
			}


		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(!Not.Contains(other.gameObject.GetComponent<MoveNot>()))
		{	
		Not.Add(other.gameObject.GetComponent<MoveNot>());
		}
	}

	public void Clear()
	{
		curNot = null;
		Not.Clear();
		print(Not.Count);
		mc_Allocation.SetActive(false);
	}
}
