/*
 * Loads enemy level entries from the Data/enemy JSON resource. getEnemyId returns the id list of
 * the first entry whose level matches, or null when none does.
 */
using UnityEngine;

public class EnemyDataTable
{
    public EnemyDataField[] field;

    public EnemyDataTable()
    {
        TextAsset textasset = Resources.Load("Data/enemy") as TextAsset;
        field = LitJson.JsonMapper.ToObject<EnemyDataField[]>(textasset.text);
    }

    public string[] getEnemyId(int level)
    {
        for (int i = 0; i < field.Length; i++)
        {
            if (field[i].level == level)
            {
                return field[i].enemyid;
            }
        }
        return null;
    }
}
