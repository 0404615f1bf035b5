/*
 * Retires team members who have reached their maximum age, one per dialog. init calls
 * retireChardata. If that finds a member, the member is disarmed, moved to the retired list and
 * removed from the team, and Update grows and spins the alert in. actionCheck plays a click sound
 * and sets ishide, after which Update hides the panel and checks for the next member. When no
 * member qualifies, control goes to menutown.init and the panel is unloaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class dialogretire : DefenseRPG2 {

    //スライドインのフラグ
    private bool isshow;

    //スライドアウトのフラグ
    private bool ishide;

    // Use this for initialization
    void Start() {
        base.Start();

        //スライドインのフラグ
        isshow = false;

        //スライドアウトのフラグ
        ishide = false;
    }

    public void init()
    {
        bool checkretire = retireChardata();

        if (checkretire)
        {
            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

            isshow = true;
        }
        else
        {
            //タウンメニュー
            mm.menutown.GetComponent<menutown>().init();

            //ダイアログ画面を削除
            unload();
        }
    }

    void unload()
    {
        //前面画像を透過状態にする
        mm.dialogfilter_w.SetActive(false);

        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);

        //サイズ調整
        this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        isshow = false;
    }

    // Update is called once per frame
    void Update() {
        //アニメーション
        if (isshow)
        {
            // This is the same grow animation as the level-up dialog: 5 scale per second and 2700
            // degrees per second, with z snapped to 0 at the end. No touch flag is set here, so
            // dismissal comes only through actionCheck.
            if (this.gameObject.GetComponent<RectTransform>().localScale.x >= 1.000f)
            {
                //スライドインモードを終了
                isshow = false;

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
                scale.x += 5f * Time.deltaTime;
                scale.y += 5f * Time.deltaTime;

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

            // The hide is instant: scale goes to 0 and, if another member retires, the grow
            // restarts from there.
            ishide = false;

            //隠居の確認
            if (retireChardata())
            {
                isshow = true;
            }
            else
            {
                //タウンメニュー
                mm.menutown.GetComponent<menutown>().init();

                //ダイアログ画面を削除
                unload();
            }
        }
    }

    //キャラクターの隠居
    private bool retireChardata()
    {
        foreach (CharDataField p in gm.playData.getTeamData().Values)
        {
            if (p != null)
            {
                if (p.age >= p.maxage)
                {
                    // A member still in a dungeon (dungeonstatus other than -1) is not retired
                    // here even at max age.
                    if (p.dungeonstatus == -1)
                    {
                        // The alert is filled before the member is removed, since the removal
                        // takes it out of the team data this loop reads.
                        transform.FindChild("Alert/ImageIcon").GetComponent<Image>().sprite =
                            Resources.LoadAll<Sprite>("Image/char/" + p.image + "_" + p.sex)[0];

                        transform.FindChild("Alert/TextName").GetComponent<Text>().text = p.getName();

                        transform.FindChild("Alert/TextComment").GetComponent<Text>().text = gm.getTextData("retire1");

                        //装備解除
                        p.setDisarm();

                        //キャラクターを隠居させる
                        gm.playData.addRetireTeamData(p);
                        gm.playData.delTeamData(p.id);

                        // Returning right after delTeamData means the loop never moves on through
                        // the team data it just changed; the next member is found by the next call
                        // from Update.
                        return true;
                    }
                }
            }
        }

        return false;
    }

    void actionCheck()
    {
        gm.SendMessage("playSE", "click");

        ishide = true;
    }
}
