/*
 * Runs the sortie selection panel: init slides it on screen, clears the battle's commanded
 * character and shows sortie marks, then Update turns a click on a team collider into the chosen
 * sortie and hands off to the character menu. The istouch flag, set by init and cleared by unload,
 * gates all click handling.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class menusortie : DefenseRPG2
{
    bool istouch;

    void Start()
    {
        base.Start();
    }

    public void init()
    {
        // Update and back use bm, so init must run before either.
        bm = GameObject.Find("battle").GetComponent<battleManager>();

        bm.commandchar = null;
        bm.SendMessage("showSortieMark");

        gm.selectcharid = "";

        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        istouch = true;

        if (gm.playData.tutorial == 2 && gm.playData.tutorial_sortie==1)
        {
            mm.tutorial.GetComponent<tutorialManager>().init("sortie");
        }
    }

    void unload() {
        // Moving the panel off to x 480 hides it without deactivating it.
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(480, 0, 0);
        istouch = false;
    }

	// Update is called once per frame
	void Update ()
    {

        if (istouch)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks are ignored while a tutorial is running.
                if(!gm.istutorial)
                {
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Collider2D hit = Physics2D.OverlapPoint(position);
                    
                    if (hit)
                    {
                        string sid = hit.name.ToString();

                        // Any collider whose name contains "team" counts, and its full name is
                        // stored as the sortie id.
                        if (sid.IndexOf("team") > -1)
                        {
                            gm.selectsortieid = sid;

                            gm.SendMessage("playSE", "click");
                            bm.SendMessage("hideSortieMark");

                            mm.menuchar.GetComponent<menuchar>().init("sortie");

                            unload();
                        }

                    }
                }
            }
        }
	}

    void back() {
        gm.SendMessage("playSE", "cancel");
        bm.SendMessage("hideSortieMark");
        mm.menubattle.GetComponent<menubattle>().init();
        unload();
    }

}
