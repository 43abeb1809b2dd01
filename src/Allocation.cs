/*
 * Shows a highlight pair, the Button and Not sprites, for one note index chosen by SetActive(int),
 * taking sprite ids from selButton and selNot at that index. It hooks the static tk2dButton
 * events, so it hears every button; NotController.GetIdList turns a button's object name into a
 * note index, with -1 for buttons that are not notes. The pair hides when the highlighted note's
 * button goes down or once play mode starts, while auto-fire hides it only until the next
 * button-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class Allocation : MonoBehaviour {
	public tk2dSprite Button;
	public tk2dSprite Not;
	public List<int> selButton = new List<int>();
	public List<int> selNot = new List<int>();
	/// <summary>
	/// Index of the highlighted note, or -1 when none; Update and the down handler both test it.
	/// </summary>
	private int curAllocation = -1;
	private bool ButtonDown;
	
	private void Start () {
		tk2dButton.ButtonDownEvent += HandleTk2dButtonButtonDownEvent;
		tk2dButton.ButtonUpEvent += HandleTk2dButtonButtonUpEvent;
		tk2dButton.ButtonAutoFireEvent += HandleTk2dButtonButtonAutoFireEvent;
	}
	
	private void OnDestroy () {
		tk2dButton.ButtonDownEvent -= HandleTk2dButtonButtonDownEvent;
		tk2dButton.ButtonUpEvent -= HandleTk2dButtonButtonUpEvent;
		tk2dButton.ButtonAutoFireEvent -= HandleTk2dButtonButtonAutoFireEvent;
	}
	
	private void Update () {
		if ( curAllocation != -1 && AllClass.PlaySound ){
			SetActive (false);
		}
	}
	
	void HandleTk2dButtonButtonDownEvent (tk2dButton source) {
		if ( NotController.GetIdList ( source.gameObject.name ) == curAllocation ){
			SetActive (false);
		}
	}
	
	private void HandleTk2dButtonButtonUpEvent (tk2dButton source) {
		if (NotController.GetIdList (source.gameObject.name) != -1){
			// The pair is restored only if a highlight is still current and the shown sprite
			// belongs to the released key.
			if ( ButtonDown && curAllocation != -1 && Button.spriteId == selButton [ NotController.GetIdList (source.gameObject.name) ] ){
				Button.gameObject.SetActive (true);
				Not.gameObject.SetActive (true);
				ButtonDown = false;
			}
		}
	}
	
	void HandleTk2dButtonButtonAutoFireEvent (tk2dButton source) {
		if (NotController.GetIdList (source.gameObject.name) != -1){
			if ( Button.spriteId == selButton [ NotController.GetIdList ( source.gameObject.name ) ] ){
				Button.gameObject.SetActive (false);
				Not.gameObject.SetActive (false);
				ButtonDown = true;
			}
		}
	}
	
	public void SetActive (int idNot){
		Button.gameObject.SetActive (true);
		Button.SetSprite (selButton [idNot]);
		Not.gameObject.SetActive (true);
		Not.SetSprite (selNot [idNot]);
		curAllocation = idNot;
	}
	
	public void SetActive ( bool active){
		Button.gameObject.SetActive (active);
		Not.gameObject.SetActive (active);
		curAllocation = -1;
	}
}
