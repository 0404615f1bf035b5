/*
 * Loads Data/skill as a JSON array of SkillDataField and looks entries up by id.
 */
using UnityEngine;
using LitJson;

	public class SkillDataTable{
		public SkillDataField[] field;
		
		public SkillDataTable() {
			var dataFile = Resources.Load("Data/skill") as TextAsset;
			field = JsonMapper.ToObject<SkillDataField[]>(dataFile.text);
		}
		
		public SkillDataField getSkillData(string skillid){
			SkillDataField data = null;
			// The loop scans every entry without stopping, so with duplicate ids the last match
			// wins; if nothing matches, the result is null.
			for(int i = 0 ; i < field.Length ; i++){
				if(skillid == field[i].id){
					data = field[i];
				}
			}
			return data;
		}
	}
