/*
 * Plain record of one dungeon entry: string id, string arrays for name and text, and integer
 * values.
 */
using UnityEngine;

public class DungeonDataField{
	public string id;
	public string[] name;
	public int level;
	public int depth;
	public int dif;
	public int damage;
	public int disco;
	public int judg;
	public int rare;
	public int exp;
	public int gold;
	public string[] text;
}
