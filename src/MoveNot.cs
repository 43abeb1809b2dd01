/*
 * Moves one falling note down at AllClass.Speed plus 0.5 units per second while Active and
 * AllClass.MoveNot are true. Between y 1 and 0.7 it fades in by 0.04 alpha per frame, and below
 * 0.7 it is fully opaque. StartMove places it, sets its colour at zero alpha, picks sprite 17 for
 * type 0 and 16 otherwise, and takes one from AllClass.NumberFreeMusic. SetToZero parks it at y 2,
 * gives the count back if it was active, and shows an effect if it has been rendered since
 * starting.
 */
using UnityEngine;

public class MoveNot : MonoBehaviour {
	public tk2dSprite Sprite;
	public tk2dSprite becSprite;
	public bool Active;
	[HideInInspector]public int idNot;
	private Color becColor = new Color (1f, 1f, 1f, 0f);
	private Color sptColor;
	private bool  Render;
	private Transform my_Transform;

	private void Awake () {
		my_Transform = GetComponent<Transform>();
	}
	
	private void Start () {
		
	}
	
	private void Update () {
		if (Active && AllClass.MoveNot) {
			my_Transform.position -= new Vector3 (0, (AllClass.Speed + 0.5f)*Time.deltaTime);
			if (my_Transform.position.y < 1f){
				if (my_Transform.position.y > 0.7f) {
					becColor.a += 0.04f;
					sptColor.a += 0.04f;
				}
			}
			if (my_Transform.position.y < 0.7f) {
				becColor.a = 1f;
				sptColor.a = 1f;
			}
			becSprite.color = becColor;
			Sprite.color = sptColor;
		}
	}
	
	private void OnWillRenderObject () {
		Render = true;
	}
	
	public void SetToZero () {
		if (Render) NotController.EffectShow (my_Transform.position , sptColor);
		my_Transform.position = new Vector3 (0, 2, my_Transform.position.z);
		if (Active) AllClass.NumberFreeMusic ++;
		Active = false;
	}
	
	public void StartMove ( Color color ,Vector3 pos, int type, int id ) { //не делает его видимым
		my_Transform.position = new Vector3 (pos.x, pos.y , my_Transform.position.z);
		idNot = id;
		Active = true;
		Render = false;
		AllClass.NumberFreeMusic --;
		sptColor = color;
		sptColor.a = 0f;
		Sprite.color = sptColor;
		becColor = new Color (1f, 1f, 1f, 0f);
		becSprite.color = becColor;
		if (type == 0) {
			Sprite.SetSprite (17);
		}else{
			Sprite.SetSprite (16);
		}
	}
}
