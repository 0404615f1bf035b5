/// <summary>
/// One entry of male and female name lists, keyed by id.
/// </summary>
public class NameDataField {
	public string id;
	public string[] name_male;
	public string[] name_female;

	public NameDataField() {
	}
}
