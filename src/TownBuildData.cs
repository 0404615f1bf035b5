/*
 * One town plot with its building id, level and per-plot figures. Only "house" plots add to
 * resident capacity.
 */
using UnityEngine;

public class TownBuildData
{
    public string id;
    public int level;
    public bool isaction;
    public int income;
    public int harvest;
    public int people;

    public TownBuildData() {
    }

    private gameManager getGm()
    {
        gameManager gm = null;
        if (GameObject.Find("GameManager"))
        {
            gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        }
        return gm;
    }

    public int getMaxResident() {
        // 500 residents per house level: level 2 gives 1000; any other id gives 0.
        if (id == "house") return level * 500;
        return 0;
    }
}
