/*
 * Serializable note data: horizontal position, type and colour.
 */
using UnityEngine;

[System.Serializable]
public class NotDownDescription {
	public float posX;
	public int Type;
	public Color color;
}
