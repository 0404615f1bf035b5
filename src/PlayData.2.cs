/// <summary>
/// Per-skill upgrade levels kept in the save.
/// </summary>
public class SkillLevelData
{
	public string skillid;
	public int powerlv;
	public int pointlv;
}
/// <summary>
/// Per-dungeon clear record kept in the save.
/// </summary>
public class DungeonSuccess
{
    public string id;
    public int num;
    public int success;
    public int minturn;
    public int maxturn;
    public int minlv;
    public int maxlv;
}
/// <summary>
/// Quest definition; text arrays are indexed by language.
/// </summary>
public class QuestData
{
    public string id;
    public string[] name;
    public string[] text;
    public string[] textsuccess;
    public string[] textfail;
    public string image;
    public int pop;
    public int season;
    public int gold;
    public int[] upcapa;
    public int successrate;
    public int[] successresult;
    public int[] failresult;

}
