/*
 * Loads all character records from the Data/character JSON resource and turns one record into a
 * battle-ready enemy. getEnemydata fetches the record through the GameManager object's
 * gameManager. It scales the record's rewards, stats and skill rates by fame level and difficulty
 * in place, resets its battle state and returns that same object.
 */
using UnityEngine;

public class CharDataTable
{
    public CharDataField[] field;

    public CharDataTable()
    {
        TextAsset textasset = Resources.Load("Data/character") as TextAsset;
        field = LitJson.JsonMapper.ToObject<CharDataField[]>(textasset.text);
    }

    /// <summary>
    /// famelevel becomes the level. Difficulty 0 and 1 also cut HP and skill rates, and 2 scales
    /// capa[0] and capa[2] fastest. Any other value skips both the capa[0]/capa[2] scaling and
    /// those cuts.
    /// </summary>
    public CharDataField getEnemydata(string id, int famelevel, int difficulty)
    {
        CharDataField data = getGm().getCharData(id);
        data.level = famelevel;
        // Rewards gain 20% per level, e.g. exp 10 at level 5 becomes 10 × 2.0 = 20.
        data.exp = (int)(data.exp * (1 + data.level * 0.2f));
        data.gold = (int)(data.gold * (1 + data.level * 0.2f));
        // Slots 0 and 2 scale by difficulty, slot 4 holds HP, and every other slot gains 20% per
        // level above 1. E.g. slot 0 of 10 at level 5, difficulty 1 gives 10 × (1 + 4 × 0.5) = 30.
        for (int i = 0; i < data.capa.Length; i++)
        {
            if (i == 0 || i == 2)
            {
                //弱体化の為数値を減らす
                if (difficulty == 0)
                {
                    data.capa[i] = (int)(data.capa[i] * (1 + (data.level - 1) * 0.4f));
                }
                else if (difficulty == 1)
                {
                    data.capa[i] = (int)(data.capa[i] * (1 + (data.level - 1) * 0.5f));
                }
                else if (difficulty == 2)
                {
                    data.capa[i] = (int)(data.capa[i] * (1 + (data.level - 1) * 0.6f));
                }
            }
            else if(i == 4)
            {
                // HP gains 50% per level above 1, type 3 adds level² × 5, then difficulty 0 halves
                // it and 1 keeps 70%. E.g. 100 at level 5, type 3, difficulty 0 gives 300 + 125 =
                // 425, then 212.
                int tmpHp = (int)(data.capa[i] * (1 + (data.level - 1) * 0.5f));
                if(data.chartype == 3)
                {
                    tmpHp += data.level * data.level * 5;
                }
                if (difficulty == 0)
                {
                    tmpHp = (int)(tmpHp * 0.5f);
                }
                else if (difficulty == 1)
                {
                    tmpHp = (int)(tmpHp * 0.7f);
                }
                data.capa[i] = tmpHp;
            }
            else
            {
                //HPが重いのでそれ以外のステータスを程よく減らす
                data.capa[i] = (int)(data.capa[i] * (1 + (data.level - 1) * 0.2f));
            }
        }
        //デバック用
        if (getGm().isWeakenemy)
        {
            // Debug switch on the gameManager: every slot becomes 1 after the scaling above.
            for (int i = 0; i < data.capa.Length; i++)
            {
                data.capa[i] = 1;
            }
        }

        // capa[5] is replaced by capa[2] and seeds sp, while capa[4] seeds HP.
        data.capa[5] = data.capa[2];
        data.setHp(data.capa[4]);
        data.sp = data.capa[5];
        data.special = new int[50];
        data.statusdown = new int[20];
        data.statusup = new int[50];
        // A naturestatus other than -1 is used as an index into the freshly created statusup and
        // marked -1 there.
        if(data.naturestatus != -1)
        {
            data.statusup[data.naturestatus] = -1;
        }
        // Rates drop to 50% at difficulty 0 and 70% at 1, truncated, e.g. 25 becomes 12 at
        // difficulty 0.
        for (int i = 0; i < data.rateskill1.Length; i++)
        {
            if (difficulty == 0)
            {
                data.rateskill1[i] = (int)(data.rateskill1[i] * 0.5f);
            }
            else if (difficulty == 1)
            {
                data.rateskill1[i] = (int)(data.rateskill1[i] * 0.7f);
            }
        }
        for (int i = 0; i < data.rateskill2.Length; i++)
        {
            if (difficulty == 0)
            {
                data.rateskill2[i] = (int)(data.rateskill2[i] * 0.5f);
            }
            else if (difficulty == 1)
            {
                data.rateskill2[i] = (int)(data.rateskill2[i] * 0.7f);
            }
        }
        for (int i = 0; i < data.rateskill3.Length; i++)
        {
            if (difficulty == 0)
            {
                data.rateskill3[i] = (int)(data.rateskill3[i] * 0.5f);
            }
            else if (difficulty == 1)
            {
                data.rateskill3[i] = (int)(data.rateskill3[i] * 0.7f);
            }
        }
        for (int i = 0; i < data.rateskill4.Length; i++)
        {
            if (difficulty == 0)
            {
                data.rateskill4[i] = (int)(data.rateskill4[i] * 0.5f);
            }
            else if (difficulty == 1)
            {
                data.rateskill4[i] = (int)(data.rateskill4[i] * 0.7f);
            }
        }
        for (int i = 0; i < data.rateskill5.Length; i++)
        {
            if (difficulty == 0)
            {
                data.rateskill5[i] = (int)(data.rateskill5[i] * 0.5f);
            }
            else if (difficulty == 1)
            {
                data.rateskill5[i] = (int)(data.rateskill5[i] * 0.7f);
            }
        }
        //ターン２以降は攻撃魔法が使えるように、１ターン目からは防御、支援を使っても意味のないスキルを非表示にする
        if (famelevel > 40 && data.skill[0] != "NONE" && data.skill[3] != "NONE")
        {
            // Above fame 40 with skill[0] and skill[3] both set, half of each table's slot-0 rate
            // moves to slot 3, replacing its old value; e.g. 30 leaves 15 in both slots.
            int half = (int)(data.rateskill1[0] / 2f);
            data.rateskill1[0] = (int)(data.rateskill1[0] / 2f);
            data.rateskill1[3] = half;
            half = (int)(data.rateskill2[0] / 2f);
            data.rateskill2[0] = (int)(data.rateskill2[0] / 2f);
            data.rateskill2[3] = half;
            half = (int)(data.rateskill3[0] / 2f);
            data.rateskill3[0] = (int)(data.rateskill3[0] / 2f);
            data.rateskill3[3] = half;
            half = (int)(data.rateskill4[0] / 2f);
            data.rateskill4[0] = (int)(data.rateskill4[0] / 2f);
            data.rateskill4[3] = half;
            half = (int)(data.rateskill5[0] / 2f);
            data.rateskill5[0] = (int)(data.rateskill5[0] / 2f);
            data.rateskill5[3] = half;
        }
        else if (famelevel > 40 && data.skill[0] == "NONE" && data.skill[3] != "NONE")
        {
            // If skill[0] is NONE but skill[3] is set, every table's slot-0 rate becomes 40.
            data.rateskill1[0] = 40;
            data.rateskill2[0] = 40;
            data.rateskill3[0] = 40;
            data.rateskill4[0] = 40;
            data.rateskill5[0] = 40;
        }
        //行動フラグをオンにしておく
        data.battlestatus = 1;
        // Per-battle counters restart, with six zeroed hate entries.
        data.hate = new int[6];
        data.revenge = 0;
        data.perfection = 0;
        return data;
    }

    /// <summary>
    /// Finds the GameManager object on every call and returns its gameManager, or null when the
    /// object is absent.
    /// </summary>
    gameManager getGm()
    {
        gameManager gm = null;
        if (GameObject.Find("GameManager"))
        {
            gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        }
        return gm;
    }
}
