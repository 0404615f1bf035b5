/*
 * One tutorial step: a mode id, a text array, and integer text and marker coordinates.
 */
using UnityEngine;

public class TutorialData {
	public string id;
	public string[] text;
	public int text_x;
	public int text_y;
	public int mark_x;
	public int mark_y;
}
