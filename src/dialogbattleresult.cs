/*
 * Shows the end-of-battle result panel, writes the win or lose outcome into the shared play data,
 * and returns to the town after the player taps. init settles the outcome, fills the text fields,
 * splits experience across team members, adds gold and sets isshow. Update then grows the panel's
 * vertical scale to 1 and sets istouch. A mouse release sets ishide, and the panel shrinks back to
 * 0. At 0 it restores team and castle state, destroys the battle object and builds the town
 * prefab, passing intrusion. The flags run in order: isshow, then istouch, then ishide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class dialogbattleresult : DefenseRPG2 {
    /// <summary>
    /// True while the panel is growing open; cleared when its scale reaches 1.
    /// </summary>
    private bool isshow;
    /// <summary>
    /// True while the panel is shrinking closed; the town transition runs when its scale reaches 0.
    /// </summary>
    private bool ishide;
    /// <summary>
    /// True between the end of the opening animation and the next mouse release.
    /// </summary>
    private bool istouch;
    /// <summary>
    /// Zero after a win; after a loss, the number of non-null entries in gm.playData.enemydata.
    /// Passed on to town.init.
    /// </summary>
    private int intrusion; // 混入数

    public dialogbattleresult(){

    }

    private void Start(){
        base.Start();
        isshow = false;
        ishide = false;
        istouch = false;
    }

    /// <summary>
    /// mode is compared with "win" and "lose" and also passed to getTextData for the caption. Any
    /// other value changes no outcome but still pays raidexp and raidgold in full.
    /// </summary>
    public void init(string mode){
        mm.dialogfilter_w.SetActive(true);
        // A y scale of 0 hides the panel until Update grows it.
        transform.localScale = new Vector3(1f,0f,1f);
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,0f,0f);

        int tmpexp = gm.playData.raidexp;
        int tmpgold = gm.playData.raidgold;
        if(mode == "win"){
            gm.SendMessage("playBGM","win");

            gm.playData.result = 1; 		//レイド結果
            gm.playData.repelnum++;
            gm.playData.fame++;
            // fame has already been raised here. Random.Range with ints excludes the maximum, so
            // fame below 4 gives 7 to 9 turns and otherwise 3 to 9.
            if(gm.playData.fame < 4){
                gm.playData.raidturn = Random.Range(7,10);
            }else{
                gm.playData.raidturn = Random.Range(3,10); 	//次のレイドまで
            }

            EnemyDataTable enemydata = new EnemyDataTable();
            // Above fame 40 the enemy list is drawn at random instead of from getEnemyId. The
            // first pass counts chartype 3 and chartype 4 entries, skipping the four listed ids,
            // to size the arrays. The second pass fills them in the same order.
            if(gm.playData.fame > 40){
                CharDataTable chartable = new CharDataTable();
                int mobnum = 0;
                int bipednum = 0;
                foreach (CharDataField field in chartable.field){
                    if(field.id != "LASTBOSS1" && field.id != "LASTBOSS2" && field.id != "EGG1" && field.id != "EGG2"){
                        if(field.chartype == 3){
                            mobnum++;
                        }
                        if(field.chartype == 4){
                            bipednum++;
                        }
                    }
                }
                CharDataField[] mobdata = new CharDataField[mobnum];
                CharDataField[] bipeddata = new CharDataField[bipednum];
                mobnum = 0;
                bipednum = 0;
                foreach (CharDataField field in chartable.field){
                    if(field.id != "LASTBOSS1" && field.id != "LASTBOSS2" && field.id != "EGG1" && field.id != "EGG2"){
                        if(field.chartype == 3){
                            mobdata[mobnum] = field;
                            mobnum++;
                        }
                        if(field.chartype == 4){
                            bipeddata[bipednum] = field;
                            bipednum++;
                        }
                    }
                }
                // Slot 0 gets a chartype 3 character, and every later slot gets a chartype 4 one;
                // repeats are possible.
                gm.playData.enemyid[0] = mobdata[Random.Range(0,mobdata.Length)].id;

                for (int i = 1; i < gm.playData.enemyid.Length;i++){
                    gm.playData.enemyid[i] = bipeddata[Random.Range(0,bipeddata.Length)].id;
                }
            }else{
                gm.playData.enemyid   = enemydata.getEnemyId(gm.playData.fame);
            }
            intrusion = 0;
            gm.isAd = true;
        }

        if(mode == "lose"){
            gm.SendMessage("playBGM","lose");

            // A loss lowers fame only above 40 and only if the previous result was a win. result
            // becomes 2 right after, so a run of losses lowers fame at most once.
            if(gm.playData.fame > 40 && gm.playData.result == 1){
                gm.playData.fame--;
            }
            gm.playData.result = 2;
            // Experience drops to a fifth, truncated: 23 becomes 4.6, then 4. No gold is paid on a
            // loss.
            tmpexp = (int)(tmpexp / 5f) ;
            tmpgold = 0;
            gm.playData.raidturn = Random.Range(6,10);
            intrusion = 0;
            for (int i = 0; i < gm.playData.enemydata.Length;i++){
                if(gm.playData.enemydata[i] != null){
                    intrusion++;
                }
            }
        }

        transform.FindChild("Info/Capa/Caption").GetComponent<Text>().text = string.Empty + gm.getTextData(mode);
        transform.FindChild("Info/Capa/Turn").GetComponent<Text>().text = string.Empty + (gm.playData.battleturn);
        transform.FindChild("Info/Capa/Exp").GetComponent<Text>().text = string.Empty + (tmpexp);
        transform.FindChild("Info/Capa/Gold").GetComponent<Text>().text = string.Empty + tmpgold + " G";
        // Wall damage is the castle HP stored before battle minus the current HP. Team damage is
        // the current team member count minus the stored one.
        transform.FindChild("Info/Capa/Walldamage").GetComponent<Text>().text = string.Empty + (gm.playData.beforewall - gm.playData.castledata.getHp());
        transform.FindChild("Info/Capa/Teamdamage").GetComponent<Text>().text = string.Empty + (gm.playData.getTeamMember() - gm.playData.beforeteam);
 
        // totalsortie is a float so each share divides fractionally. Example: tmpexp 100 with
        // sortienum 3 and 1 gives a total of 4, so 75 and 25. Truncation can leave the sum below
        // tmpexp. When the total is 0, no member passes the sortienum > 0 test, so nothing is
        // divided.
        float totalsortie = 0;
        foreach(CharDataField chardata in gm.playData.getTeamData().Values){
            if(chardata != null){
                totalsortie += chardata.sortienum;
            }
        }
        foreach(CharDataField chardata in gm.playData.getTeamData().Values){
            if(chardata != null && chardata.sortienum > 0){
                chardata.exp += (int)(tmpexp * (chardata.sortienum / totalsortie)); 
            }
        }
        
        gm.playData.incMoney(tmpgold);

        isshow = true;
    }
    /// <summary>
    /// Puts the panel at x 480 and restores full scale, ready for the next init.
    /// </summary>
    private void unload(){
        mm.dialogfilter_w.SetActive(false);
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f,0f,0f);
        transform.localScale = new Vector3(1f,1f,1f);
    }

    private void Update(){
        // This check runs before the isshow block, so a release in the same frame the opening ends
        // is not seen.
        if(istouch){
            if(Input.GetMouseButtonUp(0)){
                gm.SendMessage("playSE","cancel");
                ishide = true;
                istouch = false;
            }
        }
        if(isshow){
            if(gameObject.GetComponent<RectTransform>().localScale.y >= 1f){
                isshow = false;
                istouch = true; // 遷移できる
            }else{
                Vector3 changeValue = gameObject.GetComponent<RectTransform>().localScale;
                // The scale changes at 5 per second, so opening takes about 0.2 seconds. The clamp
                // stops it at exactly 1.
                changeValue.y += 5f * Time.deltaTime;
                if(changeValue.y > 1f){
                    changeValue.y = 1f;
                }
                gameObject.GetComponent<RectTransform>().localScale = changeValue;
            }
        }
        if(ishide){
            if(gameObject.GetComponent<RectTransform>().localScale.y <= 0f){
                ishide = false;

                //最後に一度すべて整える
                if(gm.playData.castledata.getHp() < 1){
                    gm.playData.castledata.setHp(1);
                }

                // Clears per-battle state for each member: status, sortie count, hate values,
                // battle and sortie status. SP is refilled to its maximum.
                foreach(CharDataField chardata in gm.playData.getTeamData().Values){
                    if(chardata != null){
                        chardata.resetStatus();
                        chardata.sortienum = 0;
                        chardata.setSp(chardata.getMaxsp());
                        for(int i = 0;i < chardata.hate.Length;i++){
                            chardata.hate[i] = 0;
                        }
                        chardata.battlestatus = 0;
                        chardata.sortiestatus = -1;
                        if(chardata.getHp() < 1){
                            chardata.setHp(1);
                        }
                    }
                }
                for(int i = 0;i < gm.playData.sortieteam.Length;i++){
                    gm.playData.sortieteam[i] = string.Empty;
                }

                gm.gameMode = "town";
                gm.playData.scene  = "town";

                // The battle object is destroyed before the town is built. town.init receives
                // "battle" and the intrusion count, and unload runs last.
                Destroy(GameObject.Find("battle"));
                gm.instancePrefab("town").GetComponent<town>().init("battle",intrusion);
                unload();

            }else{
                Vector3 changeValue = gameObject.GetComponent<RectTransform>().localScale;
                changeValue.y -= 5f * Time.deltaTime;
                if(changeValue.y < 0f){
                    changeValue.y = 0f;
                }
                gameObject.GetComponent<RectTransform>().localScale = changeValue;
            }
        }
    }

}
