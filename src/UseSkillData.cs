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
		string str = JsonMapper.ToJson(this);
		UseSkillData skillclone = JsonMapper.ToObject<UseSkillData>(str);
		return skillclone;
	}
}
