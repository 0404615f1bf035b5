/*
 * Holds a skill, an equipped item, extra skills and targets; clone copies them by a LitJson
 * round-trip to a new object.
 */
using LitJson;

public class UseSkillData
{
	public SkillDataField skilldata;
	public ItemDataField equipitem;
	public SkillDataField[] addskill;
	public CharDataField[] targetchar;

	public UseSkillData ()
	{
	}
	//データをコピー
	public UseSkillData clone (){
		string json = JsonMapper.ToJson(this);
		UseSkillData skillclone = JsonMapper.ToObject<UseSkillData>(json);
		return skillclone;
	}
}
