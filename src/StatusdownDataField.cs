/*
 * Plain record holding string arrays for a name and a text.
 */
using UnityEngine;

public class StatusdownDataField {
	public string[] name;
	public string[] text;
}
