/*
 * Holds one job record as mapped from JSON; clone makes a separate copy by a JSON round trip.
 */
using UnityEngine;

public class JobDataField
{
    public string id;
    public int no;
    public string[] name;
    public int sex;
    public int[] killer;
    public int[] capa;
    public int[] up;
    public string[] text;

    public JobDataField clone()
    {
        string json = LitJson.JsonMapper.ToJson(this);
        return LitJson.JsonMapper.ToObject<JobDataField>(json);

    }
}
