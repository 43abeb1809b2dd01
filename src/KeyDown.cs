/*
 * In play mode an entering note presses this key and resets; otherwise all notes stop falling.
 */
using UnityEngine;

public class KeyDown : MonoBehaviour {
	public tk2dButton Key;
	
	private void Start () {
		
	}
	
	
	private void Update () {
		
	}
	
	private void OnTriggerEnter (Collider other) {
		if (AllClass.PlaySound) {
			Key.Press ();
			other.SendMessage ("SetToZero", SendMessageOptions.DontRequireReceiver);
		} else {
			AllClass.MoveNot = false;
		}
	}
}
