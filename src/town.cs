/*
 * Runs the town screen and its turn simulation, with all game state read and written through
 * gm.playData. init picks the BGM, collects 18 building objects and the wall, and draws them with
 * showBuild. It then either opens the town menu (mode "load") or advances a turn with the battle's
 * intrusion count (mode "battle"). Update spawns passing civilians and birds on timers measured in
 * seconds. nextTurn starts a raid battle when raidturn reaches zero, sometimes after a boss shadow
 * sequence, and otherwise calls timeProgress. timeProgress moves the calendar, population, items,
 * income, healing, aging, retirement, dungeon runs and quests forward, then redraws and opens the
 * report dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class town : DefenseRPG2 {
    private Animator anime;
    /// <summary>
    /// Indexed in step with playData.builddata; showBuild reads build[i] for every builddata entry,
    /// so builddata can hold at most 18 entries.
    /// </summary>
    private GameObject[] build;
    private GameObject wall;
    public GameObject infoobj;
    public GameObject questobj;
    /// <summary>
    /// civturn and birdturn are spawn intervals in seconds; civcount and birdcount hold the seconds
    /// accumulated since the last spawn.
    /// </summary>
    private float civturn;
    private float civcount;
    private float birdturn;
    private float birdcount;
    /// <summary>
    /// Left empty; setup happens in init, which needs the mode and intrusion values from its
    /// caller.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// mode "load" opens the town menu, and mode "battle" advances a turn with intrusion; other
    /// modes only draw the town.
    /// </summary>
    public void init(string mode,int intrusion)
    {
        base.Start();
        anime = GetComponent<Animator>();
        infoobj = GameObject.Find("town/Canvas");
        questobj = GameObject.Find("town/Quest");
        // Hidden here; showBuild turns it back on only when a quest is pending.
        questobj.SetActive(false);
        // 名声で街のBGMを切り替える
        if(gm.playData.fame > 40)
        {
            gm.SendMessage("playBGM", "town2");
        }
        else
        {
            gm.SendMessage("playBGM", "town");
        }
        
        // 建物UIの初期化
        build = new GameObject[18];
        for (var i = 0; i < build.Length; i++)
        {
            // Looks up objects named build0 through build17.
            build[i] = GameObject.Find("build" + i);
        }
        wall = GameObject.Find("Wall");
        // Needs both build and wall assigned first, because showBuild writes to both.
        showBuild();
        // タイトル画面からロードされた時だけ
        if (mode == "load")
        {
            // A tutorial value of 0 starts the tutorial, and the town menu opens in either case.
            if(gm.playData.tutorial == 0)
            {
                mm.tutorial.GetComponent<tutorialManager>().init(string.Empty);
            }
            mm.menutown.GetComponent<menutown>().init();
        }
        // 戦闘から街へ戻ってきた時だけ
        if(mode == "battle")
        {
            timeProgress(intrusion);
        }
        // Uses float division and then truncates: a population of 5000 gives 2.5, cast to 2, so
        // civturn is 8 seconds; a population of 20000 or more gives 0 or less, which the clamp
        // raises to 1.
        civturn = 10 - (int)(gm.playData.getPopulation() / 2000f);
        if(civturn < 1)
        {
            civturn = 1;
        }
        // Starting the counter at the interval makes the first civilian appear as soon as one
        // frame's deltaTime pushes it past civturn.
        civcount = civturn;
        birdturn = UnityEngine.Random.Range(100f,200f);
        birdcount = 0;
    }
    private void Update()
    {
        // The counters grow by Time.deltaTime, so both thresholds are in seconds; a spawn resets
        // its counter to 0.
        if (civcount > civturn)
        {
            string way = string.Empty;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                way = "updown";
            }
            else
            {
                way = "downup";
            }
            // The int overload of Random.Range excludes its maximum, so pos is 0 to 14; it is only
            // used in the object's name.
            int pos = UnityEngine.Random.Range(0, 15);
            GameObject obj = gm.instancePrefab("civ");
            obj.name = "civ" + pos;
            // Parented to the town, so passers-by are removed along with the town root.
            obj.transform.SetParent(gameObject.transform);
            obj.GetComponent<effectCiv>().initCiv(way);
            civcount = 0;
        }
        else
        {
            civcount += 1 * Time.deltaTime;
        }
        if (birdcount > birdturn)
        {
            string way = string.Empty;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                way = "rightleft";
            }
            else
            {
                way = "leftright";
            }
            GameObject obj = gm.instancePrefab("bird");
            obj.transform.SetParent(gameObject.transform);
            obj.GetComponent<effectCiv>().initBird(way);
            birdcount = 0;
            // Each bird draws a fresh 100 to 200 second interval before the next one.
            birdturn = UnityEngine.Random.Range(100f, 200f);
        }
        else
        {
            birdcount += 1 * Time.deltaTime;
        }
    }
    //--------------------------
    //年数表示
    //--------------------------
    public void showInfo()
    {
        //基本情報の初期化（年経過表示）
        infoobj.SetActive(true);
        string year = string.Empty;
        // Years up to 3 use their own text keys, "year" plus the number; later years show the
        // number followed by the "year" text, so year 5 becomes "5" plus that suffix.
        if (gm.playData.year > 3)
        {
            year = gm.playData.year + gm.getTextData("year"); ;
        }
        else
        {
            year = gm.getTextData("year" + gm.playData.year);
        }
        //季節表示
        if (gm.playData.season == 0)
        {
            // Seasons 0 to 3 each set the icon and write the season name into Text0 to Text4; any
            // other value leaves the previous display unchanged.
            GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason").GetComponent<Image>().sprite = Resources.Load("Image/icon/icon_spring", typeof(Sprite)) as Sprite;
            for(var i=0;i<5;i++)
            {
                GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason/Text"+i).GetComponent<Text>().text = gm.getTextData("spring");
            }
        }
        if (gm.playData.season == 1)
        {
            GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason").GetComponent<Image>().sprite = Resources.Load("Image/icon/icon_summer", typeof(Sprite)) as Sprite;
            for (var i = 0; i < 5; i++)
            {
                GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason/Text" + i).GetComponent<Text>().text = gm.getTextData("summer");
            }
        }
        if (gm.playData.season == 2)
        {
            GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason").GetComponent<Image>().sprite = Resources.Load("Image/icon/icon_autumn", typeof(Sprite)) as Sprite;
            for (var i = 0; i < 5; i++)
            {
                GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason/Text" + i).GetComponent<Text>().text = gm.getTextData("autumn");
            }
        }
        if (gm.playData.season == 3)
        {
            GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason").GetComponent<Image>().sprite = Resources.Load("Image/icon/icon_winter", typeof(Sprite)) as Sprite;
            for (var i = 0; i < 5; i++)
            {
                GameObject.Find("town/Canvas/Mask/Infomation/ImageSeason/Text"+i).GetComponent<Text>().text = gm.getTextData("winter");
            }
        }
        GameObject.Find("town/Canvas/Mask/Infomation/TextCalender").GetComponent<Text>().text = year;
        // Shows the repelnum count followed by the "time" text.
        transform.FindChild("Canvas/Mask/Infomation2/TextRaid").GetComponent<Text>().text = string.Empty + gm.playData.repelnum + gm.getTextData("time");
        // Pairs with hideInfo, which plays the "town2" state.
        anime.Play("town1");

    }
    //--------------------------
    //年数表示非表示
    //--------------------------
    private void hideInfo()
    {
        anime.Play("town2");
    }

    public void showBuild()
    {
        // Wall sprite by castle level: up to 5 uses wall1, 6 to 10 uses wall2, and 11 or more uses
        // wall3.
        if(gm.playData.castledata.level < 6)
        {
            transform.FindChild("Wall").GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/town/wall1", typeof(Sprite)) as Sprite;
        }
        if (gm.playData.castledata.level > 5 && gm.playData.castledata.level < 11)
        {
            transform.FindChild("Wall").GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/town/wall2", typeof(Sprite)) as Sprite;
        }
        if (gm.playData.castledata.level > 10)
        {
            transform.FindChild("Wall").GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/town/wall3", typeof(Sprite)) as Sprite;
        }
        //建物の表示
        for (var i=0; i<gm.playData.builddata.Length;i++){
            build[i].GetComponent<SpriteRenderer>().sprite = Resources.Load("Image/town/"+gm.playData.builddata[i].id, typeof(Sprite)) as Sprite;
            // Resetting the color to white clears the red tint that showVancatlot applies.
            build[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
            // 収入表示
            if (gm.playData.builddata[i].income > 0 && build[i].transform.FindChild("icon_income") == null)
            {
                GameObject obj = gm.instancePrefab("icon_income");
                obj.transform.parent = build[i].transform;
                obj.transform.position = build[i].transform.position;
            }
            // 収入が無いかつアイコンが表示されている場合
            if (gm.playData.builddata[i].income == 0 && build[i].transform.FindChild("icon_income"))
            {
                Destroy(build[i].transform.FindChild("icon_income").gameObject);
            }
            // マーク表示
            if (gm.playData.builddata[i].id == "tower" && gm.playData.builddata[i].level > gm.playData.raidturn && build[i].transform.FindChild("icon_raid") == null)
            {
                GameObject obj = gm.instancePrefab("icon_raid");
                obj.transform.parent = build[i].transform;
                obj.transform.position = build[i].transform.position;
            }
            // 警戒中ではなく、アイコンが表示されている場合
            if (gm.playData.builddata[i].id != "tower" && build[i].transform.FindChild("icon_raid"))
            {
                Destroy(build[i].transform.FindChild("icon_raid").gameObject);
            }
        }
        wall.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
        // The quest villager is shown and set up only while a quest is pending.
        if(gm.playData.quest != null)
        {
            questobj.SetActive(true);
            questobj.transform.FindChild("civ").GetComponent<effectCiv>().initQuest(gm.playData.quest);
        }
        else
        {
            questobj.SetActive(false);
        }
    }
    //---------------------------
    //迎撃イベント時に倉庫のみ赤くする
    //----------------------------
    private void showVancatlot()
    {
        // Tints every "vancatlot" building red, and the next showBuild call restores it to white.
        for(var i=0;i<gm.playData.builddata.Length;i++)
        {
            if(gm.playData.builddata[i].id == "vancatlot")
            {
                build[i].GetComponent<SpriteRenderer>().color = new Color(1f, 0.7f, 0.7f);
            }
        }
    }
    //--------------------------
    //次のターン（出撃する）
    //--------------------------
    public void nextTurn()
    {
        // A raid happens only when raidturn is 0 and gm.isNoencount is false; otherwise time
        // advances with no intrusion.
        if (gm.playData.raidturn == 0 && !gm.isNoencount)
        {

            gm.playData.bossmode = 0;
            CharDataTable table = new CharDataTable();
            // Builds six slots from enemyid, so enemyid needs at least six entries; an empty id
            // leaves its slot null, and the others store the clone() result of a lookup that uses
            // fame and difficulty.
            gm.playData.enemydata = new CharDataField[6];
            for (int i = 0; i < gm.playData.enemydata.Length; i++)
            {
                if (gm.playData.enemyid[i] != string.Empty)
                {
                    gm.playData.enemydata[i] = table.getEnemydata(gm.playData.enemyid[i],gm.playData.fame,gm.playData.difficulty).clone();
                }
                else
                {
                    gm.playData.enemydata[i] = null;
                }
            }
            gm.playData.raidnum++;
             
            gm.playData.battleturn = 1;
            gm.playData.raidgold = 0;
            gm.playData.raidexp = 0;
            // Records the wall HP and the team member list as they stand before the battle.
            gm.playData.beforewall = gm.playData.castledata.getHp();
            gm.playData.beforeteam = gm.playData.getTeamMember();

            // 攻撃力などを元に戻す・出撃者、攻撃者の記録をリセット・侵入者への敵対心リセット
            foreach (CharDataField ch in gm.playData.getTeamData().Values)
            {
                // Each present member has its status, SP, hate values and battle and sortie states
                // reset; sortieteam is cleared inside this loop, so it stays as it was when no
                // member is present.
                if (ch != null)
                {
                    ch.resetStatus();
                    ch.sortienum = 0;
                    ch.setSp(ch.getMaxsp());
                    for (int h = 0; h < ch.hate.Length; h++)
                    {
                        ch.hate[h] = 0;
                    }
                    ch.battlestatus = 0;
                    ch.sortiestatus = -1;
                    for (int i = 0; i < gm.playData.sortieteam.Length; i++)
                    {
                        gm.playData.sortieteam[i] = string.Empty;
                    }
                }
            }
            // A fame of exactly 40 gives a 12 second boss shadow, and a fame of exactly 20 on
            // difficulty 0 gives 6 seconds; all other cases launch the battle at once.
            if (gm.playData.fame == 40)
            {
                StartCoroutine(showBossshadow(12f));
            }
            else if(gm.playData.fame == 20 && gm.playData.difficulty == 0)
            {
                StartCoroutine(showBossshadow(6f));
            }
            else
            {
                // 不要なUI要素を消す
                transform.FindChild("Canvas").gameObject.SetActive(false);
                // 戦闘シーンを表示
                gm.instancePrefab("battle").GetComponent<battleManager>().init("totown");
                // Sets scene and gameMode to "battle", then destroys the town root, which also
                // removes this component.
                gm.playData.scene = "battle";
                // gameModeを書き換える（ポーズ解除用）
                gm.gameMode = "battle";
                // 街オブジェクトを削除
                if (GameObject.Find("town"))
                {
                    Destroy(GameObject.Find("town"));
                }
            }
        }
        else
        {
            timeProgress(0);
        }
    }
    //-----------------------------
    //ボスの陰が表示される演出
    //-----------------------------
    private IEnumerator showBossshadow(float waittime)
    {
        // Waits 2 seconds, shows the shadow with its BGM, waits waittime, then repeats nextTurn's
        // battle launch. Destroy only takes effect at the end of the frame, so the last line still
        // runs after the town is destroyed.
        yield return new WaitForSeconds(2.0f);
        GameObject obj = gm.instancePrefab("bossshadow");
        gm.SendMessage("playBGM", "bossshadow");
        yield return new WaitForSeconds(waittime);
        // 戦闘シーンを表示
        gm.instancePrefab("battle").GetComponent<battleManager>().init("totown");
        gm.playData.scene = "battle";
        // gameModeを書き換える（ポーズ解除用）
        gm.gameMode = "battle";
        // 街オブジェクトを削除
        if (GameObject.Find("town"))
        {
            Destroy(GameObject.Find("town"));
        }
        Destroy(obj);
    }

    //-----------------------------
    // 迎撃した後の経過処理
    //-----------------------------
    private void timeProgress(int intrusion)
    {
        // ターン経過
        gm.playData.turn++;
        // The month cycles through 0 to 3 and the season follows it: month 3 becomes 4, which
        // rolls into year+1 and month 0 (season 0).
        gm.playData.month++;
        if (gm.playData.month > 3)
        {
            gm.playData.year++;
            gm.playData.month = 0;
        }
        if (gm.playData.month == 0)
        {
            gm.playData.season = 0;
        }
        if (gm.playData.month == 1)
        {
            gm.playData.season = 1;
        }
        if (gm.playData.month == 2)
        {
            gm.playData.season = 2;
        }
        if (gm.playData.month == 3)
        {
            gm.playData.season = 3;
        }
        // 各施設の行動権を復活
        for (int i = 0; i < gm.playData.builddata.Length; i++)
        {
            // Every building can act again this turn.
            gm.playData.builddata[i].isaction = true;
        }
        // 勧誘棟関連
        gm.playData.resetRecruitChar();
        gm.playData.isrecruit = false;

        // 魔法・アイテム開発
        gm.playData.addSkillData();

        // 警備タワーのターンを減らす
        if(!gm.isNoencount)
        {
            // The raid countdown only moves while encounters are enabled.
            gm.playData.raidturn--;
        }
        // 農地の数
        int farmcount = 0;
        // farmcount is the total of all farm levels, not the number of farms.
        for (int i = 0; i < gm.playData.builddata.Length; i++)
        {
            if (gm.playData.builddata[i].id == "farm")
            {
                farmcount += gm.playData.builddata[i].level;
            }
        }
        // ターン経過によって人口が増える
        // 難易度2で襲撃があった場合は増えない
        int increasepeople = 0;
        // The population grows unless there was an intrusion on difficulty 2.
        if(intrusion == 0 || gm.playData.difficulty != 2)
        {
            // The maximum is exclusive: a farmcount of 2 gives Range(3, 10), so 3 to 9 new people.
            int adpeople = UnityEngine.Random.Range(1 * (farmcount + 1), 5 * farmcount);
            for (int i = 0; i < gm.playData.builddata.Length; i++)
            {
                // Fills houses in builddata order up to getMaxResident and carries the remainder
                // on to the next house. For example, 9 new people and a house at 48/50 gives 2 to
                // that house and 7 to the next; people left after the last house are dropped, and
                // increasepeople counts only those placed.
                if (gm.playData.builddata[i].id == "house" && adpeople > 0)
                {
                    if (gm.playData.builddata[i].people + adpeople > gm.playData.builddata[i].getMaxResident())
                    {
                        increasepeople += gm.playData.builddata[i].getMaxResident() - gm.playData.builddata[i].people;
                        adpeople -= gm.playData.builddata[i].getMaxResident() - gm.playData.builddata[i].people;
                        gm.playData.builddata[i].people = gm.playData.builddata[i].getMaxResident();
                    }
                    else
                    {
                        gm.playData.builddata[i].people += adpeople;
                        increasepeople += adpeople;
                        adpeople = 0;
                    }
                }
            }
        }
        // 迎撃失敗した場合
        else
        {
            // The loss is population × intrusion × 2%, with the population kept at or above 100
            // per team member. For example, 1000 people, 8 members and 15 intrusions give 300, but
            // 700 is below 800, so the loss becomes 200.
            int decpeople = (int)(gm.playData.getPopulation() * (intrusion * 0.02f));
            int decpeme = gm.playData.getTeamDataNum() * 100;
            if (gm.playData.getPopulation() - decpeople < decpeme)
            {
                decpeople = gm.playData.getPopulation() - decpeme;
            }
            // The loss then varies by ±10% as a float and is truncated.
            int ad = (int)UnityEngine.Random.Range(decpeople * 0.9f, decpeople * 1.1f);

            for (int i = 0; i < gm.playData.builddata.Length; i++)
            {
                if (gm.playData.builddata[i].id == "house" && ad > 0)
                {
                    // Empties houses in order until the loss is used up, so increasepeople ends at
                    // zero or below.
                    if (gm.playData.builddata[i].people - ad < 0)
                    {
                        increasepeople -= gm.playData.builddata[i].people;
                        ad -= gm.playData.builddata[i].people;
                        gm.playData.builddata[i].people = 0;
                    }
                    else
                    {
                        gm.playData.builddata[i].people -= ad;
                        increasepeople -= ad;
                        ad = 0;
                    }
                }
            }
            gm.playData.delPopulation();
        }
        // アイテムのロスト
        int lost = 0;
        // On difficulties other than 0, each intrusion deletes one unequipped depot item (equiper
        // "-1"), chosen uniformly; the depot is scanned twice, first to size the array and then to
        // fill it.
        if (gm.playData.difficulty != 0)
        {
            for (int i = 0; i < intrusion; i++)
            {
                int stock = 0;
                foreach (ItemDataField ite in gm.playData.getDepotData().Values)
                {
                    if (ite != null && ite.equiper == "-1")
                    {
                        stock++;
                    }
                }

                if (stock > 0)
                {
                    ItemDataField[] stockobj = new ItemDataField[stock];
                    stock = 0;
                    foreach (ItemDataField ite in gm.playData.getDepotData().Values)
                    {
                        if (ite != null && ite.equiper == "-1")
                        {
                            stockobj[stock] = ite;
                            stock++;
                        }
                    }
                    int lostnum = UnityEngine.Random.Range(0, stockobj.Length);
                    gm.playData.delItem(stockobj[lostnum].bag);
                    lost++;
                }
            }
        }
        // 施設による生産量の回復
        gm.totalincome = 0;
        for (int i = 0; i < gm.playData.builddata.Length; i++)
        {
            //マーケットによる収入
            if (gm.playData.builddata[i].id == "market")
            {
                float ad = UnityEngine.Random.Range(0.8f, 1.2f);
                // By operator precedence only the level × 100 term is multiplied by ad: 400 people
                // at level 2 with ad 1.0 gives 20×2×3 + 200 = 320.
                gm.playData.builddata[i].income += (int)((Mathf.Sqrt(gm.playData.getPopulation()) * (gm.playData.builddata[i].level) * 3) + ((gm.playData.builddata[i].level) * 100) * ad);
            }
            //農地の収穫（4カ月おき）
            if (gm.playData.builddata[i].id == "farm")
            {
                float random = UnityEngine.Random.Range(0.8f, 1.2f);
                // Harvest builds up every turn (level 4: (2×200 + 120) × random, about 520) and is
                // moved into income only at month 2, after which it is reset.
                gm.playData.builddata[i].harvest += (int)((Mathf.Sqrt(gm.playData.builddata[i].level) * 200 + (gm.playData.builddata[i].level) * 30) * random);
            }
            //家の人口による税収
            if (gm.playData.month == 0 && gm.playData.builddata[i].id == "house")
            {
                float ad = UnityEngine.Random.Range(0.8f, 1.2f);
                // House tax is paid once a year at month 0: 100 people at level 1 gives (10×50 +
                // 100) × ad, about 600.
                gm.playData.builddata[i].income += (int)((Mathf.Sqrt(gm.playData.builddata[i].people) * 50 + (gm.playData.builddata[i].level) * 100) * ad);
            }
            if (gm.playData.month == 2 && gm.playData.builddata[i].id == "farm")
            {
                gm.playData.builddata[i].income += gm.playData.builddata[i].harvest;
                gm.playData.builddata[i].harvest = 0;
            }

            gm.totalincome += gm.playData.builddata[i].income;
        }
        // 訓練兵の人数回復
        gm.playData.trainingnum = gm.playData.getTrainingableNum();
        // 年齢の進行・HPの回復処理
        foreach (CharDataField ch in gm.playData.getTeamData().Values)
        {
            if(ch != null)
            {
                // Age and enroll go up once a year, at month 0.
                if (gm.playData.month == 0)
                {
                    ch.age++;
                    ch.enroll++;
                }
                // Only members outside a dungeon (dungeonstatus -1) heal, by 40% to 60% of
                // getStr(0).
                if (ch.dungeonstatus == -1)
                {
                    int heal = (int)UnityEngine.Random.Range(ch.getStr(0) * 0.4f, ch.getStr(0) * 0.6f);
                    ch.incHp(heal);
                }
            }
        }
        // Retired members reaching 70 are collected first and removed in a second loop, outside
        // the enumeration of retiredata.Values.
        string[] retireids = new string[gm.playData.retiredata.Count]; 
        int retirecount = 0;
        // 年齢の進行処理
        if (gm.playData.month == 0)
        {
            foreach (CharDataField ch in gm.playData.retiredata.Values)
            {
                if (ch != null)
                {
                    ch.age++;
                    if(ch.age >= 70)
                    {
                        retireids[retirecount] = ch.id;
                        retirecount++;
                    }
                }
            }
        }
        // 70歳以上は引退
        for (int i = 0; i < retireids.Length; i++)
        {
            if (retireids[i] != null)
            {
                gm.playData.delRetireTeamData(retireids[i]);
            }
        }
        // ダンジョン処理
        foreach (CharDataField ch in gm.playData.getTeamData().Values)
        {
            if (ch != null && ch.dungeonstatus > -1)
            {
                // The dungeon is looked up by dungeonstatus as an index.
                DungeonDataField dun = new DungeonDataTable().field[ch.dungeonstatus];
                ch.dungeonturn++;
                int power = (int)((ch.getAt1(0) + ch.getAt2(0)) / 2f) + ch.getItl(0);
                // The member fails when a roll up to power (average of the two attack values plus
                // getItl) is lower than a roll up to the dungeon's dif. A failure deals ±10% of
                // damage minus getDf, with any result below 1 set to 0, and gives less progress.
                if (UnityEngine.Random.Range(0, power) < UnityEngine.Random.Range(0, dun.dif))
                {
                    int damage = (int)UnityEngine.Random.Range(dun.damage * 0.9f, dun.damage * 1.1f) - ch.getDf(0);
                    if (damage < 1)
                    {
                        damage = 0;
                    }
                    ch.decHp(damage);
                    ch.progress += UnityEngine.Random.Range(0, ch.getSpr(0) / 2);
                }
                else
                {
                    ch.dungeonexp += (int)UnityEngine.Random.Range(dun.exp * 0.9f, dun.exp * 1.1f);
                    ch.progress += UnityEngine.Random.Range(ch.getSpr(0) / 2, ch.getSpr(0));

                }
                // Progress is capped at the dungeon's depth.
                if (ch.progress > dun.depth)
                {
                    ch.progress = dun.depth;
                }
            }
        }
        // 依頼
        int roll = UnityEngine.Random.Range(0, 6);
        // The maximum is exclusive, so a quest is offered with a 1-in-6 chance; otherwise any
        // pending quest is cleared.
        if (roll == 0)
        {
            TextAsset textasset = Resources.Load("Data/quest") as TextAsset;
            QuestData[] quest = LitJson.JsonMapper.ToObject<QuestData[]>(textasset.text);
            roll = UnityEngine.Random.Range(0, quest.Length);

            gm.playData.quest = quest[roll];
            // A random quest is dropped if it needs more population than the town has, or if it is
            // tied to a season (season > -1) other than the current one.
            if(gm.playData.quest.pop>gm.playData.getPopulation()
                ||(gm.playData.quest.season>-1&&  gm.playData.quest.season!=gm.playData.season))
            {
                gm.playData.quest = null;
            }
            // QUEST-RECRUIT1 needs a retired member, one of whom is picked at random into
            // returnteam; with none, the quest is cleared.
            if(gm.playData.quest!=null &&  gm.playData.quest.id=="QUEST-RECRUIT1")
            {
                if(gm.playData.retiredata.Count>0)
                {
                    CharDataField[] members = new CharDataField[gm.playData.retiredata.Count];
                    int acc = 0;
                    foreach(CharDataField ch in gm.playData.retiredata.Values)
                    {
                        if(ch!=null)
                        {
                            members[acc] = ch;
                            acc++;
                        }
                    }
                    gm.playData.returnteam = members[UnityEngine.Random.Range(0, members.Length)];
                }
                else
                {
                    gm.playData.quest = null;
                }
            }
        }
        else
        {
            gm.playData.quest = null;
        }
        // Redraws the town with the new state and reports the population change and the number of
        // lost items.
        gm.isSaved = true;
        showBuild();
        mm.dialogrepot.GetComponent<dialogreport>().init(increasepeople,lost);
    }
}
