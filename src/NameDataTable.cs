/*
 * Loads the Data/name text resource at construction and parses it as a JSON array of
 * NameDataField.
 */
using UnityEngine;
using LitJson;

	public class NameDataTable{
		public NameDataField[] field;
		
		public NameDataTable() {
			var dataFile = Resources.Load("Data/name") as TextAsset;
			field = JsonMapper.ToObject<NameDataField[]>(dataFile.text);
				}
		}
