/*
 * Shows one level-up at a time for team members not in a dungeon, then hands control to the next
 * screen chosen by mode. init stores mode and calls levelupChardata, which raises the first
 * qualifying member's level and fills the panel with old and new values. Update grows and spins
 * the panel in, waits for a mouse release, then shrinks it to zero and calls levelupChardata
 * again, so the dialog repeats each time it returns true. When it returns false, mode picks
 * menuchar, menubuild or dialogretire and the panel is unloaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class dialoglevelup : DefenseRPG2
{
    /// <summary>
    /// Set by init and read again in Update after the last level-up, so it must keep its value
    /// through the whole show and hide cycle.
    /// </summary>
    string mode;

    //スライドインのフラグ
    private bool isshow;

    //スライドアウトのフラグ
    private bool ishide;

    //タッチ許可のフラグ
    private bool istouch;

    // Use this for initialization
    void Start()
    {
        base.Start();

        //スライドインのフラグ
        isshow = false;

        //スライドアウトのフラグ
        ishide = false;

        //タッチ許可のフラグ
        istouch = false;
    }

    public void init(string mode)
    {
        this.mode = mode;

        bool checklevelup = levelupChardata();

        if (checklevelup)
        {
            // The grow animation starts from scale 0 at the centre position; unload later restores
            // scale 1 and x 480.
            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

            isshow = true;
        }
        else
        {

            // Only the three mode values below lead anywhere; any other value runs no hand-off and
            // no unload.
            if (mode == "trainingchar")
            {
                //トレーニング
                // Without a level-up this goes to "training", while after a level-up it goes to
                // "training2".
                mm.menuchar.GetComponent<menuchar>().init("training");

                //ダイアログ画面を削除
                unload();
            }

            if (mode == "trainingjoint")
            {
                //トレーニング3
                mm.menubuild.GetComponent<menubuild>().init();

                //ダイアログ画面を削除
                unload();
            }

            if (mode == "dungeonreturn")
            {
                //引退アラート
                mm.dialogretire.GetComponent<dialogretire>().init();

                //ダイアログ画面を削除
                unload();
            }
        }
    }

    void unload()
    {
        //前面画像を透過状態にする
        mm.dialogfilter_w.SetActive(false);

        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

        //サイズ調整
        this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // Also clears isshow so a later Update cannot resume the grow animation.
        isshow = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The touch test comes before the animation block, so a release is only accepted from the
        // frame after istouch is set, not in the frame the animation finishes.
        if (istouch)
        {
            // GetMouseButtonUp(0) is true in the frame the primary button or touch is released.
            if (Input.GetMouseButtonUp(0))
            {
                //スライドアウトモードに変更
                istouch = false;
                ishide = true;
            }
        }

        //アニメーション
        if (isshow)
        {
            if (this.gameObject.GetComponent<RectTransform>().localScale.x >= 1.000f)
            {
                //スライドインモードを終了
                isshow = false;

                //タッチ処理を許可
                istouch = true;

                //角度を補正
                Vector3 angles;
                angles = this.gameObject.GetComponent<RectTransform>().eulerAngles;
                angles.z = 0;
                this.gameObject.GetComponent<RectTransform>().eulerAngles = angles;
            }
            else
            {
                Vector3 scale;
                scale = this.gameObject.GetComponent<RectTransform>().localScale;
                // Scale grows 5 per second, so 0 to 1 takes about 0.2 seconds. The z angle turns
                // 2700 degrees per second, about 540 degrees over that time, and is snapped to 0
                // once the scale is full.
                scale.x += 5f * Time.deltaTime;
                scale.y += 5f * Time.deltaTime;

                // Both axes are set to 1 together so they stay equal and the next frame's x test
                // ends the animation.
                if (scale.x >= 1f || scale.y >= 1f)
                {
                    scale.x = 1f;
                    scale.y = 1f;
                }

                this.gameObject.GetComponent<RectTransform>().localScale = scale;

                Vector3 angles;
                angles = this.gameObject.GetComponent<RectTransform>().eulerAngles;
                angles.z += 2700f * Time.deltaTime;
                this.gameObject.GetComponent<RectTransform>().eulerAngles = angles;
            }
        }

        if (ishide)
        {
            //サイズを0にする
            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);

            ishide = false;

            //レベルアップの確認
            if (levelupChardata())
            {
                isshow = true;
            }
            else
            {
                if (mode == "trainingchar")
                {
                    //トレーニング2
                    mm.menuchar.GetComponent<menuchar>().init("training2");

                    //ダイアログ画面を削除
                    unload();
                }

                if (mode == "trainingjoint")
                {
                    //トレーニング3
                    mm.menubuild.GetComponent<menubuild>().init();

                    //ダイアログ画面を削除
                    unload();
                }

                if (mode == "dungeonreturn")
                {
                    //引退アラート
                    mm.dialogretire.GetComponent<dialogretire>().init();

                    //ダイアログ画面を削除
                    unload();
                }

            }
        }
    }

    //キャラクターのレベルアップ
    private bool levelupChardata()
    {
        // Returns at the first member whose exp reaches getNextExp and who is not in a dungeon
        // (dungeonstatus -1), so each call raises one level for one member.
        foreach (CharDataField chardata in gm.playData.getTeamData().Values)
        {
            if (chardata != null)
            {
                if (chardata.exp >= chardata.getNextExp())
                {
                    if (chardata.dungeonstatus == -1)
                    {
                        // upLevel runs before the texts are filled because the panel shows oldleve
                        // and oldcapa beside level and capa.
                        chardata.upLevel();

                        JobDataField tempjobdata = gm.getFindJobData(chardata.job);
                        transform.FindChild("Info/Capa/Image").GetComponent<Image>().sprite =
                            Resources.LoadAll<Sprite>("Image/char/" + chardata.image + "_" + chardata.sex)[0];
                        transform.FindChild("Info/Capa/TextName").GetComponent<Text>().text = chardata.getName();
                        transform.FindChild("Info/Capa/TextJob").GetComponent<Text>().text = tempjobdata.name[gm.language];
                        transform.FindChild("Info/Capa/TextAge").GetComponent<Text>().text = gm.getTextData("age1") + chardata.age + gm.getTextData("age2");
                        transform.FindChild("Info/Capa/TextLevel1").GetComponent<Text>().text = "" + chardata.oldleve;
                        transform.FindChild("Info/Capa/TextSp1").GetComponent<Text>().text = "" + chardata.oldcapa[5];
                        transform.FindChild("Info/Capa/TextStr1").GetComponent<Text>().text = "" + chardata.oldcapa[0];
                        transform.FindChild("Info/Capa/TextDex1").GetComponent<Text>().text = "" + chardata.oldcapa[1];
                        transform.FindChild("Info/Capa/TextInt1").GetComponent<Text>().text = "" + chardata.oldcapa[2];
                        transform.FindChild("Info/Capa/TextSpr1").GetComponent<Text>().text = "" + chardata.oldcapa[3];
                        transform.FindChild("Info/Capa/TextLevel2").GetComponent<Text>().text = "" + chardata.level;
                        // Each new value is followed by its gain; for example capa[5] 14 and
                        // oldcapa[5] 11 show as 14(+3). Index 5 fills the Sp texts and indices 0
                        // to 3 fill Str, Dex, Int and Spr.
                        transform.FindChild("Info/Capa/TextSp2").GetComponent<Text>().text = "" + chardata.capa[5] + "(+" + (chardata.capa[5] - chardata.oldcapa[5]) + ")";
                        transform.FindChild("Info/Capa/TextStr2").GetComponent<Text>().text = "" + chardata.capa[0] + "(+" + (chardata.capa[0] - chardata.oldcapa[0]) + ")";
                        transform.FindChild("Info/Capa/TextDex2").GetComponent<Text>().text = "" + chardata.capa[1] + "(+" + (chardata.capa[1] - chardata.oldcapa[1]) + ")";
                        transform.FindChild("Info/Capa/TextInt2").GetComponent<Text>().text = "" + chardata.capa[2] + "(+" + (chardata.capa[2] - chardata.oldcapa[2]) + ")";
                        transform.FindChild("Info/Capa/TextSpr2").GetComponent<Text>().text = "" + chardata.capa[3] + "(+" + (chardata.capa[3] - chardata.oldcapa[3]) + ")";

                        if (chardata.isnewskill)
                        {
                            transform.FindChild("Info/Capa/TextNewskill").GetComponent<Text>().text = gm.getTextData("newskill");
                        }
                        else
                        {
                            // The text is cleared when isnewskill is false because the same panel
                            // is reused for each member.
                            transform.FindChild("Info/Capa/TextNewskill").GetComponent<Text>().text = "";
                        }

                        return true;
                    }
                }
            }

        }

        return false;
    }
}
