using UnityEngine;
using LitJson;

/// <summary>
/// Loads every building record from the Data/build JSON resource on construction and works out
/// the building, rebuilding and recruiting costs.
/// </summary>
public class BuildDataTable {

	public BuildDataField[] field;

	public BuildDataTable(){
		TextAsset textAsset = Resources.Load("Data/build") as TextAsset;
		this.field = JsonMapper.ToObject<BuildDataField[]>(textAsset.text);
	}

	/// <summary>
	/// First entry matching id wins; null when none matches.
	/// </summary>
	public BuildDataField getFieldData(string id){
		for (int i = 0; i < field.Length; i++) {
			if (field[i].id == id) {
				return field[i];
			}
		}
		return null;
	}

	// 建設費用
	public int getCostBuild(string id){
		return getFieldData(id).cost_build;
	}

	/// <summary>
	/// Cost of raising the building to its next level, read before level++. It grows with the
	/// square of the current level like the wall's, e.g. cost_build 2000 at level 3 costs 18000.
	/// </summary>
	public int getCostRebuild(TownBuildData builddata){
		return getFieldData(builddata.id).cost_build * builddata.level * builddata.level;
	}

	/// <summary>
	/// Recruit fee of the guild: 500 per guild level, e.g. 1500 at level 3.
	/// </summary>
	public int getCostRecruit(TownBuildData guild){
		return guild.level * 500;
	}
}
