/*
 * Loads the Data/statusdown text resource at construction and parses it as a JSON array of
 * StatusdownDataField.
 */
using UnityEngine;
using LitJson;

	public class StatusdownDataTable{
		public StatusdownDataField[] field;
		
		public StatusdownDataTable() {
			var dataFile = Resources.Load("Data/statusdown") as TextAsset;
			field = JsonMapper.ToObject<StatusdownDataField[]>(dataFile.text);
		}
	}
