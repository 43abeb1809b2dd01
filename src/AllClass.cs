/*
 * Static fields shared across scripts: play mode, fall speed, movement switch, free-note count.
 */
using UnityEngine;

public class AllClass {
	public static bool PlaySound = false;
	public static float Speed = 0;
	
	public static float dopSpeed = 0;

	public static bool MoveNot = true;

	public static int NumberFreeMusic = 0;
	public static string NameNotDawn = "";
	
}
