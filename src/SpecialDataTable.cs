/*
 * Loads the list of specials, each a localized name and text, from the Data/special JSON resource.
 */
using UnityEngine;

public class SpecialDataTable
{
    public SpecialDataField[] field;

    public SpecialDataTable()
    {
        TextAsset textasset = Resources.Load("Data/special") as TextAsset;
        field = LitJson.JsonMapper.ToObject<SpecialDataField[]>(textasset.text);
    }

}
public class SpecialDataField
{
    public string[] name;
    public string[] text;
}
