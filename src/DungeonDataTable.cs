/*
 * Loads the dungeon JSON resource and parses it into dungeon records when constructed.
 */
using UnityEngine;
using LitJson;

public class DungeonDataTable {

	public DungeonDataField[] field;

	public DungeonDataTable(){
		TextAsset textAsset = Resources.Load("Data/dungeon") as TextAsset;
		this.field = JsonMapper.ToObject<DungeonDataField[]>(textAsset.text);
	}
}
