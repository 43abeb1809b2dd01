/*
 * Scrolls two background pieces left at speed units per second; when one reaches the stop x, it
 * jumps pege units right of the other, giving an endless strip.
 */
using UnityEngine;

public class BackgroundMove : MonoBehaviour {
	public Transform BecPege_1;
	public Transform BecPege_2;
	public float speed;
	public float pege  = 6.38f;
	public float stop  = -8.5f;
	private void Start () {
		
	}
	
	
	private void Update () {
		BecPege_1.position -= new Vector3(speed * Time.deltaTime, 0f);
		BecPege_2.position -= new Vector3(speed * Time.deltaTime, 0f);
		if (BecPege_1.position.x <= stop){
			BecPege_1.position = new Vector3(BecPege_2.position.x + pege, BecPege_1.position.y, BecPege_1.position.z);
		} else if (BecPege_2.position.x <= stop){
			BecPege_2.position = new Vector3(BecPege_1.position.x + pege, BecPege_2.position.y, BecPege_2.position.z);
		}
	}
}
