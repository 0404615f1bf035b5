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
