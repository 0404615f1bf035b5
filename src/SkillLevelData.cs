/// <summary>
/// Per-skill upgrade levels kept in the save.
/// </summary>
public class SkillLevelData
{
	public string skillid;
	public int powerlv;
	public int pointlv;
}
