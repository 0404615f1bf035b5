/*
 * Runs one turn for bm.commandchar. init clears selections and checks status in order.
 * Incapacitation or sleep runs a fixed skill, confusion runs an attack on random targets, and
 * otherwise non-player characters act through commandNpc. A chartype 1 character gets the button
 * panel and click input instead. Each coroutine waits one second, writes the action window text,
 * then hands off to bm.attack or sm.loadSkill before unload. The button handlers either act at
 * once or open the target, skill or item menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class menucommand : DefenseRPG2 {
    /// <summary>
    /// Found in Start and hidden; shown only on a player-controlled turn.
    /// </summary>
    private GameObject panelbutton;
    private bool istouch;
    /// <summary>
    /// Reset to 0 in init; Update accepts clicks only while it is 0.
    /// </summary>
    private int isinput;
    private int count;
    /// <summary>
    /// Skill id read by commandCantaction, set just before it starts.
    /// </summary>
    private string statusskillid;
    
    public menucommand(){

    }

    private void Start(){
        base.Start();
        istouch = false;

        panelbutton = transform.FindChild("PanelButton").gameObject;
        panelbutton.SetActive(false);
    }

    public void init(){
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f,0f,0f);
        bm = GameObject.Find("battle").GetComponent<battleManager>();
        sm = GameObject.Find("battle").GetComponent<skillManager>();

        isinput = 0;
        count = 0;
        gm.selectskillid = string.Empty;
        gm.selectitemid = string.Empty;
        transform.FindChild("Name/Text").GetComponent<Text>().text = bm.commandchar.getName();

        //麻痺やら混乱やらやらせとくか
        bool isnormal = true;
        // isnormal makes the first matching status win: incapacitation, then sleep, then
        // confusion.
        if(bm.commandchar.statusdown[2] != 0 && isnormal){ // 戦闘不能
            isnormal = false;
            statusskillid = "TURN-FALLING";
            StartCoroutine(commandCantaction());
        }
        if(bm.commandchar.statusdown[3] != 0 && isnormal){ // 睡眠
            isnormal = false;
            statusskillid = "TURN-SLEEPING";
            StartCoroutine(commandCantaction());
        }
        if(bm.commandchar.statusdown[4] != 0 && isnormal){ // 混乱
            isnormal = false;
            StartCoroutine(commandConfuse());
        }
        if(bm.commandchar.statusdown[4] != 0 && isnormal && UnityEngine.Random.Range(0,100) < 10){ // 混乱
            isnormal = false;
            StartCoroutine(commandSelfishness());
        }

        if(isnormal){
            if(bm.commandchar.chartype != 1){
                StartCoroutine(commandNpc());
            }else{
                if(gm.playData.tutorial == 2 && gm.playData.tutorial_battle2 == 1){
                    mm.tutorial.GetComponent<tutorialManager>().init("battle2");
                }
                istouch = true;
                //ステータス表示
                bm.isShowStatus2 = true;
                bm.showStatusInfo();
                panelbutton.SetActive(true);
            }
        }
    }

    private void unload(){
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480f,0f,0f);
        istouch = false;
        panelbutton.SetActive(false);
    }

    private IEnumerator commandNpc(){
        //空白時間を作る
        yield return new WaitForSeconds(1.0f);
        string skillid = string.Empty;
        int[] skillrate = null;
        // The float cast avoids integer division. HP ratio picks the table: above 0.75 uses
        // rateskill1, above 0.5 rateskill2, above 0.25 rateskill3, else rateskill4. Example: 30 of
        // 100 HP gives 0.3 and rateskill3.
        float hprate = (float)bm.commandchar.getHp() / bm.commandchar.getMaxhp();
        if(hprate > 0.75f){
            skillrate = bm.commandchar.rateskill1;
        }else if(hprate > 0.50f){
            skillrate = bm.commandchar.rateskill2;
        }else if(hprate > 0.25f){
            skillrate = bm.commandchar.rateskill3;
        }else if(hprate <= 0.25f){
            skillrate = bm.commandchar.rateskill4;
        }
        // chartype 4 uses a normal attack at the castle.
        if (bm.commandchar.chartype == 4 && bm.getIsCastle()){//城で殴り合うとやばめだから通常攻撃
            skillrate = null;
        }
        // chartype 3 non-bosses always use rateskill5. Bosses at the castle use a normal attack,
        // and elsewhere keep the HP-based table.
        if(bm.commandchar.chartype == 3){
            if(!bm.getIsBoss()){
                skillrate = bm.commandchar.rateskill5;    
            }else{
                if(bm.getIsCastle()){//城キラーだから殴り合いだとまずい
                    skillrate = null;
                }
            }
        }
        //麻痺はスルー
        if(bm.commandchar.statusdown[8] != 0){
            skillrate = null;
        }
        // Each slot with a rate rolls 0 to totalrate-1 and is chosen when its rate exceeds the
        // roll. totalrate shrinks only when a roll hits a slot with no skill data. Example with
        // rates 30 and 50: slot 0 has 30%, slot 1 has 0.7 × 0.5 = 35%, and a normal attack has
        // 35%. At the castle no skill is rolled.
        if(skillrate != null && !bm.getIsCastle()){
            int totalrate = 100;
            for(int i = 0;i < skillrate.Length;i++){
                if(skillrate[i] > 0 && skillid == string.Empty){
                    int roll = UnityEngine.Random.Range(0,totalrate);
                    if(skillrate[i] > roll){
                        if(gm.getFindSkillData(bm.commandchar.skill[i]) != null){
                            skillid = bm.commandchar.skill[i];
                        }
                        totalrate -= skillrate[i];
                    }
                }
            }
        }
        // A non-boss chartype 3 with no skill chosen uses "ENEMYSKILL-NONE" instead of a normal
        // attack.
        if(skillid == string.Empty && bm.commandchar.chartype == 3 && !bm.getIsBoss()){
            skillid = "ENEMYSKILL-NONE";
        }

        GameObject actionobj = bm.getActionWindow(true);
        if(skillid == string.Empty){
            actionobj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = gm.getTextData("attack");
            bm.attack(0,100,null,0);
        }else{
            SkillDataField motionskill = gm.getFindSkillData(skillid);
            int skillnum = motionskill.num;

            // With statusup[31] set, a skill whose first or second type is "CHEMICAL-AT" runs one
            // extra time: num 1 gives 2 entries.
            if(bm.commandchar.statusup[31] != 0){
                if(motionskill.type[0] == "CHEMICAL-AT" || motionskill.type[1] == "CHEMICAL-AT"){
                    skillnum++;
                }
            }

            // Each entry picks its own target from the skill's target field.
            UseSkillData[] useskilldata = new UseSkillData[skillnum];
            for(int i = 0; i < useskilldata.Length;i++){
                useskilldata[i] = new UseSkillData();
                useskilldata[i].skilldata = motionskill;
                useskilldata[i].targetchar = bm.getTargetChar(useskilldata[i].skilldata.target);
            }
            actionobj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = motionskill.name[gm.language];
            StartCoroutine(sm.loadSkill(useskilldata,true));
        }

        unload();
    }

    private IEnumerator commandConfuse(){
        //空白時間を作る
        yield return new WaitForSeconds(1.0f);
        //ランダムターゲット
        bm.targetgroup = bm.getTeamEnemyData();
        bm.teamgroup = bm.getTeamEnemyData();
        bm.targetchar = bm.targetgroup[UnityEngine.Random.Range(0,bm.targetgroup.Length)];
        bm.teamchar   = bm.teamgroup[UnityEngine.Random.Range(0,bm.teamgroup.Length)];

        GameObject actionobj = bm.getActionWindow(true);
        actionobj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = gm.getTextData("confuse");
        bm.attack(0,100,null,0);

        unload();
    }

    private IEnumerator commandCantaction(){
        //空白時間を作る
        yield return new WaitForSeconds(1.0f);
        //固定
        SkillDataField motionskill = gm.getFindSkillData(statusskillid);
        int skillnum = motionskill.num;

        UseSkillData[] useskilldata = new UseSkillData[skillnum];
        for(int i = 0; i < useskilldata.Length;i++){
            useskilldata[i] = new UseSkillData();
            useskilldata[i].skilldata = motionskill;
            useskilldata[i].targetchar = bm.getTargetChar(useskilldata[i].skilldata.target);
        }

        GameObject actionobj = bm.getActionWindow(true);
        actionobj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = motionskill.name[gm.language];
        StartCoroutine(sm.loadSkill(useskilldata,true));

        unload();
    }

    //NPC専用 攻撃のWILLFULはこっちで判定
    private IEnumerator commandSelfishness(){
        //空白時間を作る
        yield return new WaitForSeconds(1.0f);

        // This uses the existing targetgroup and teamgroup, and passes 200 where the other attack
        // calls pass 100.
        bm.targetchar = bm.targetgroup[UnityEngine.Random.Range(0,bm.targetgroup.Length)];
        bm.teamchar   = bm.teamgroup[UnityEngine.Random.Range(0,bm.teamgroup.Length)];

        GameObject actionobj = bm.getActionWindow(true);
        actionobj.transform.FindChild("Text").gameObject.GetComponent<Text>().text = gm.getTextData("willfulness");
        bm.attack(0,200,null,0);

        unload();
    }

    private void Update(){
        // Clicks are ignored during a tutorial or while an object named "dialogalert" exists.
        if(isinput == 0 && istouch){
            if(Input.GetMouseButtonDown(0)){
                if(!gm.istutorial){
                    if(GameObject.Find("dialogalert")){
                        return;
                    }
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Collider2D hit = Physics2D.OverlapPoint(position);
                    if(hit){
                        if(bm.showCharInfo(hit.gameObject,"menucommand")){
                            unload();
                        }
                    }
                }
            }
        }
    }

    //各ボタン
    private void actionAttack(){
        gm.SendMessage("playSE","click");
        bool hasenemyweapon = false;
        //敵攻撃用の武器がある
        for (int i = 0;i < bm.commandchar.equipment.Length;i++){
            SkillDataField skilldata = bm.commandchar.getEquip(i).getAtskill();
            if(skilldata != null && skilldata.target == "ENEMY"){
                hasenemyweapon = true;
            }
        }
        if(hasenemyweapon && bm.commandchar.statusup[30] == 0 && bm.commandchar.statusup[47] == 0){
            mm.menutarget.GetComponent<menutarget>().init("attack");
            unload();
        }else{
            bm.isShowStatus2 = false;
            bm.attack(0,100,null,0);
            unload();
        }
    }
    private void actionSkill(){
        //麻痺ってる
        if(bm.commandchar.statusdown[8] != 0){
            //「麻痺しているのでスキルが使えません」
            mm.dialogalert.GetComponent<dialogalert>().init(Resources.LoadAll<Sprite>("Image/icon/icon_statusdown")[8],gm.getTextData("alert_cantuseskill"),string.Empty,"error");
            return;
        }
        gm.SendMessage("playSE","click");
        //ステータス切り替え.スキルページ
        mm.menuskill.GetComponent<menuskill>().init("battle");
        unload();
    }
    private void actionItem(){
        gm.SendMessage("playSE","click");
        mm.menuitem.GetComponent<menuitem>().init("use");
        unload();
    }
    /// <summary>
    /// Builds the "ACTION-NO" skill entries the same way commandCantaction does, and runs them
    /// through loadSkill.
    /// </summary>
    private void actionNo(){
        gm.SendMessage("playSE","click");

        SkillDataField motionskill = gm.getFindSkillData("ACTION-NO");
        int skillnum = motionskill.num;

        UseSkillData[] useskilldata = new UseSkillData[skillnum];
        for(int i = 0; i < useskilldata.Length;i++){
            useskilldata[i] = new UseSkillData();
            useskilldata[i].skilldata = motionskill;
            useskilldata[i].targetchar = bm.getTargetChar(useskilldata[i].skilldata.target);
        }
        bm.isShowStatus2 = false;
        StartCoroutine(sm.loadSkill(useskilldata,true));
        unload();
    }
}
