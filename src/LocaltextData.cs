/*
 * Plain record of a string id and an array of text strings.
 */
using UnityEngine;

public class LocaltextData {
	public string id;
	public string[] text;
}
