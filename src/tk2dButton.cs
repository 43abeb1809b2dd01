/*
 * Makes a sprite button that, on its first Press, plays a sound, sends its object name to the
 * Core, raises the down event and shows the down sprite. Later Press calls while held raise the
 * auto-fire event, and each Press restarts a short timer that Update counts down to release the
 * button.
 */
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	/// <summary>
	/// Seconds a press keeps the button held unless another Press arrives.
	/// </summary>
	private const float tmPress = 0.05f;
	
	public string sp_Up;
	public string sp_Down;
	public AudioClip SoundDown;	
	
	private tk2dSprite mc_Sprite;
	private Core mc_Core;
	private AudioSource aSource;
	
	private float TimePress;
	private bool Down;
	
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public static event ButtonHandlerDelegate  ButtonDownEvent, ButtonUpEvent, ButtonAutoFireEvent;
	
	
	void Awake() {
		mc_Sprite = GetComponent<tk2dSprite>();
		mc_Core = GameObject.FindGameObjectWithTag("Piano").GetComponent<Core>();
		aSource= gameObject.AddComponent<AudioSource>();
        aSource.playOnAwake = false;
	}
	
	void Start () {
		// Update runs only while held.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		TimePress -= Time.deltaTime;
		if (TimePress <= 0)
			ButtonUp();
	}
	
	private void ButtonUp() {
		Down = false;
		enabled = false;
		ButtonUpEvent(this);
		mc_Sprite.SetSprite(sp_Up);
	}
	
	private void ButtonDawn() {		
		Down = true;
		enabled = true;
		aSource.PlayOneShot(SoundDown);
		mc_Core.ButtoNote(gameObject.name);
		ButtonDownEvent(this);
		mc_Sprite.SetSprite(sp_Down);
	}
	
	public void Press() {
		TimePress = tmPress;
		if (Down) 
			ButtonAutoFireEvent(this);
		
		else
			ButtonDawn();
	}
}
