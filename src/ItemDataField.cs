/*
 * Holds one item record as mapped from JSON and derives its effective values. Each stat getter
 * raises its base value by 10% per pow level, rounding up at each step. The orb-based getters look
 * up every id in orb and natureorb through the GameManager's gameManager and combine what those
 * items carry into flag or sum arrays. An orb slot counts as empty when it holds an empty string;
 * this drives the remodel check, slot filling and remodel cost. clone copies the record by a JSON
 * round trip.
 */
using UnityEngine;

public class ItemDataField
{
    public string id;
    public int sortno;
    public string bag;
    public string[] name;
    public string[] text;
    public string icon;
    public string equiper;
    public int equiping;
    public int dep;
    public int shop;
    public int drop;
    public int quest;
    public int price;
    public int at1;
    public int at2;
    public int df;
    public int mt;
    public int av;
    public int ch;
    public int str;
    public int dex;
    public int itl;
    public int spr;
    public int sp;
    public string atskill;
    public int atnum;
    public string useskill;
    public int usenum;
    public int pow;
    public int maxorb;
    public int orbtype;
    public int killer;
    public int attribute;
    public int resist1;
    public int resist2;
    public string addat;
    public int[] orbat;
    public int[] orbdf;
    public string[] orb;
    public string[] natureorb;
    public int mounting;
    public int[] job;

    /// <summary>
    /// Finds the GameManager scene object on each call and returns null when it is absent.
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

    /// <summary>
    /// Compounds 10% per pow level, rounding up after each step; e.g. at1 10 at pow 2 gives 11,
    /// then 13. A pow of 0 or below returns at1 unchanged, and the other plain stat getters follow
    /// the same rule.
    /// </summary>
    public int getAt1()
    {
        int tmp = at1;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getAt2()
    {
        int tmp = at2;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getDf()
    {
        int tmp = df;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getMt()
    {
        int tmp = mt;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getAv()
    {
        int tmp = av;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getCh()
    {
        int tmp = ch;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getStr()
    {
        int tmp = str;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getDex()
    {
        int tmp = dex;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    /// <summary>
    /// Applies the pow steps, then further 10% steps equal to slot 1 of the getOrbAt totals, so
    /// fitted orbs raise itl while the other getters ignore orbs.
    /// </summary>
    public int getItl()
    {
        int tmp = itl;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        int[] orbAt = getOrbAt();
        for (int i = 0; i < orbAt[1]; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getSpr()
    {
        int tmp = spr;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }
    public int getSp()
    {
        int tmp = sp;
        for (int i = 0; i < pow; i++)
        {
            tmp = Mathf.CeilToInt(tmp * (1 + 0.1f));
        }
        return tmp;
    }

    /// <summary>
    /// Returns null for the AT-NONE marker without a lookup, otherwise whatever gameManager finds
    /// for that skill id.
    /// </summary>
    public SkillDataField getAtskill()
    {
        SkillDataField skill = null;
        if (atskill != "AT-NONE")
        {
            skill = getGm().getFindSkillData(atskill);
        }
        return skill;
    }

    /// <summary>
    /// Counts the non-empty orb slots. Remodeling is allowed only while that count is below maxorb,
    /// so a maxorb of 0 forbids it.
    /// </summary>
    public bool isRemodelable()
    {
        int orbcnt = 0;
        for (int i = 0; i < orb.Length; i++)
        {
            if (orb[i] != string.Empty) orbcnt++;
        }
        bool remodelable = true;
        if (orbcnt >= maxorb) remodelable = false;
        return remodelable;
    }
    /// <summary>
    /// Writes the id into the first empty orb slot only; when every slot is filled, the call
    /// changes nothing.
    /// </summary>
    public void setOrb(string orbid)
    {
        for (int i = 0; i < orb.Length; i++)
        {
            if (orb[i] == string.Empty)
            {
                orb[i] = orbid;
                break;
            }
        }
    }

    /// <summary>
    /// Builds seven flags. Each found orb or nature orb whose killer index is 0 or more sets that
    /// index to 1. Ids the lookup cannot find are skipped, and duplicates just set the same flag
    /// again.
    /// </summary>
    public int[] getKiller()
    {
        int[] tmpkiller = new int[7];
        for (int i = 0; i < orb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(orb[i]);
            if (orbdata != null)
            {
                if (orbdata.killer > -1)
                {
                    tmpkiller[orbdata.killer] = 1;
                }
            }
        }
        for (int i = 0; i < natureorb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(natureorb[i]);
            if (orbdata != null)
            {
                if (orbdata.killer > -1)
                {
                    tmpkiller[orbdata.killer] = 1;
                }
            }
        }
        return tmpkiller;
    }
    /// <summary>
    /// Sums the orbat arrays of all found orbs and nature orbs slot by slot into 16 totals. E.g.
    /// two orbs each with orbat[1] of 1 give 2, which getItl applies as two extra steps.
    /// </summary>
    public int[] getOrbAt()
    {
        int[] tmpOrbAt = new int[16];
        for (int i = 0; i < orb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(orb[i]);
            if (orbdata != null)
            {
                for (int m = 0; m < orbdata.orbat.Length; m++)
                {
                    tmpOrbAt[m] += orbdata.orbat[m];
                }
            }
        }
        for (int i = 0; i < natureorb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(natureorb[i]);
            if (orbdata != null)
            {
                if (orbdata != null)
                {
                    for (int m = 0; m < orbdata.orbat.Length; m++)
                    {
                        tmpOrbAt[m] += orbdata.orbat[m];
                    }
                }
            }
        }
        return tmpOrbAt;
    }
    /// <summary>
    /// Same summing as getOrbAt, applied to orbdf and producing 11 totals.
    /// </summary>
    public int[] getOrbDf()
    {
        int[] tmpOrbDf = new int[11];
        for (int i = 0; i < orb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(orb[i]);
            if (orbdata != null)
            {
                for (int m = 0; m < orbdata.orbdf.Length; m++)
                {
                    tmpOrbDf[m] += orbdata.orbdf[m];
                }
            }
        }
        for (int i = 0; i < natureorb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(natureorb[i]);
            if (orbdata != null)
            {
                if (orbdata != null)
                {
                    for (int m = 0; m < orbdata.orbdf.Length; m++)
                    {
                        tmpOrbDf[m] += orbdata.orbdf[m];
                    }
                }
            }
        }
        return tmpOrbDf;
    }
    /// <summary>
    /// Five flags, one for each attribute index that any found orb or nature orb carries; an
    /// attribute of -1 means the orb carries none.
    /// </summary>
    public int[] getAtribute()
    {
        int[] satribute = new int[5] { 0, 0, 0, 0, 0 };
        for (int i = 0; i < orb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(orb[i]);
            if (orbdata != null)
            {
                if (orbdata.attribute > -1)
                {
                    satribute[orbdata.attribute] = 1;
                }
            }
        }
        for (int i = 0; i < natureorb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(natureorb[i]);
            if (orbdata != null)
            {
                if (orbdata.attribute > -1)
                {
                    satribute[orbdata.attribute] = 1;
                }
            }
        }
        return satribute;
    }
    /// <summary>
    /// Cost grows with the square of the next orb count: price × (n + 1)² × 0.1, truncated. E.g.
    /// price 1000 with two orbs fitted costs 900.
    /// </summary>
    public int getRemodelingCost()
    {
        int orbcnt = 0;
        for (int i = 0; i < orb.Length; i++)
        {
            if (orb[i] != string.Empty) orbcnt++;
        }
        return (int)(price * ((orbcnt + 1) * (orbcnt + 1) * 0.1));
    }
    /// <summary>
    /// Same curve keyed on pow, e.g. price 1000 at pow 0 costs 100.
    /// </summary>
    public int getPowerupCost()
    {
        return (int)(price * ((pow + 1) * (pow + 1) * 0.1));
    }
    /// <summary>
    /// Same flags as getAtribute, but read from resist1.
    /// </summary>
    public int[] getResistAtribute()
    {
        int[] satribute = new int[5] { 0, 0, 0, 0, 0 };
        for (int i = 0; i < orb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(orb[i]);
            if (orbdata != null)
            {
                if (orbdata.resist1 > -1)
                {
                    satribute[orbdata.resist1] = 1;
                }
            }
        }
        for (int i = 0; i < natureorb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(natureorb[i]);
            if (orbdata != null)
            {
                if (orbdata.resist1 > -1)
                {
                    satribute[orbdata.resist1] = 1;
                }
            }
        }
        return satribute;
    }
    /// <summary>
    /// Thirteen entries, each 0 or 2. A resist2 index marks its entry with 2, and a resist2 of 99
    /// on any found orb sets all thirteen entries to 2 after both loops.
    /// </summary>
    public int[] getResistStatusdown()
    {
        int[] resistStatus = new int[13];
        for (int i = 0; i < resistStatus.Length; i++) resistStatus[i] = 0;
        bool isResistAll = false;
        for (int i = 0; i < orb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(orb[i]);
            if (orbdata != null)
            {
                if (orbdata.resist2 > -1 && orbdata.resist2 != 99)
                {
                    resistStatus[orbdata.resist2] = 2;
                }
                if (orbdata.resist2 == 99)
                {
                    isResistAll = true;
                }
            }
        }
        for (int i = 0; i < natureorb.Length; i++)
        {
            ItemDataField orbdata = getGm().getFindItemData(natureorb[i]);
            if (orbdata != null)
            {
                if (orbdata.resist2 > -1 && orbdata.resist2 != 99)
                {
                    resistStatus[orbdata.resist2] = 2;
                }
                if (orbdata.resist2 == 99)
                {
                    isResistAll = true;
                }
            }
        }
        if (isResistAll)
        {
            for (int i = 0; i < resistStatus.Length; i++) resistStatus[i] = 2;
        }
        return resistStatus;
    }

    /// <summary>
    /// Serializes to JSON and parses the result back, giving a new object with its own arrays.
    /// </summary>
    public ItemDataField clone()
    {
        string json = LitJson.JsonMapper.ToJson(this);
        return LitJson.JsonMapper.ToObject<ItemDataField>(json);

    }

}
