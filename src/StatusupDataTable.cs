/*
 * Loads the Data/statusup text resource at construction and parses it as a JSON array of
 * StatusupDataField.
 */
using UnityEngine;
using LitJson;

	public class StatusupDataTable{
		public StatusupDataField[] field;
		
		public StatusupDataTable() {
			var dataFile = Resources.Load("Data/statusup") as TextAsset;
			field = JsonMapper.ToObject<StatusupDataField[]>(dataFile.text);
		}
		}
