/// <summary>
/// Plain record for one quest: localized texts, an image name, gold, stat gains, a success rate and
/// the result arrays.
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
