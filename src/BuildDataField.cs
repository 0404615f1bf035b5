using UnityEngine;

/// <summary>
/// One building row; LitJson fills these fields by matching JSON key names. pop is the population
/// a new building needs, and enable marks the buildings an empty lot offers.
/// </summary>
public class BuildDataField{
	public string id;
	public string[] name;
	public string[] text1;
	public int cost_build;
	public int pop;
	public bool enable;
}
