/*
 * Plays background music and sound effects by name, loading clips from Resources under Sound/bgm
 * and Sound/se. Music lives on a single object named BGM that is replaced for each new track,
 * while each sound effect spawns its own SE object. nowbgm keeps the current track name so
 * repeated requests do not restart it. gm supplies the mute settings, which are read at the moment
 * playback starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class soundManager : MonoBehaviour {

    private gameManager gm;
    /// <summary>
    /// Name of the last started track; stopBGM clears it.
    /// </summary>
    private string nowbgm;
    private Dictionary<string, AudioClip> bgmsource;
    private AudioSource title;


	// Use this for initialization
	void Start () {
        gm = this.GetComponent<gameManager>();

    }
	
	// Update is called once per frame
	void Update () {

    }

        ////曲の再生///////////////////////
    void playBGM(string bgmname) {
        // playBGM loops the track, while playBGM2 plays it once.
        setPlay(bgmname,true);
    }
    
    void playBGM2(string bgmname) {
        setPlay(bgmname, false);
    }
   
    
    void setPlay(string bgmname,bool isloop) {
        GameObject obj = GameObject.Find("BGM");
        // Asking for the track already playing is ignored, so the music does not restart from the
        // beginning; a track played once that has ended starts again.
        if (nowbgm == bgmname && obj.GetComponent<AudioSource>().isPlaying) {
            return;
        }
        
        
        if (GameObject.Find("BGM") != null) {
            Object.Destroy(obj);
        }
        
        // The new instance is named BGM so later Find calls locate it.
        obj = Object.Instantiate(Resources.Load<GameObject>("Prefab/BGM"));
        obj.name = "BGM";
        AudioClip bgm = Resources.Load<AudioClip>("Sound/bgm/" + bgmname);
        // The saved mute setting applies only when the object is created; muteBGM changes it
        // afterward.
        if (gm.systemData.mutebgm) {
            obj.GetComponent<AudioSource>().mute = true;
        }
        nowbgm = bgmname;
        obj.GetComponent<AudioSource>().clip = bgm;
        obj.GetComponent<AudioSource>().loop = isloop;
        obj.GetComponent<AudioSource>().Play();
       }

    void stopBGM() {
        Debug.Log("停止BGM");
        GameObject obj = GameObject.Find("BGM");
        if (GameObject.Find("BGM") != null) {
            nowbgm = string.Empty;
            Object.Destroy(obj);
        }
    }

    void muteBGM(string ismute) {
        GameObject obj = GameObject.Find("BGM");
        // Takes the string "true" instead of a bool; any other value unmutes.
        if (ismute=="true") {
            if (GameObject.Find("BGM") != null) {
                obj.GetComponent<AudioSource>().mute = true;
            }
        } else {
            if (GameObject.Find("BGM") != null) {
                obj.GetComponent<AudioSource>().mute = false;
            }
        }
    }

    void playSE(string sename) {
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>("Prefab/SE"));
        obj.name = "SE";
        AudioClip se = Resources.Load<AudioClip>("Sound/se/" + sename);
        // The cat effect plays even when sound effects are muted.
        if (sename !="cat" && gm.systemData.mutese) {
            obj.GetComponent<AudioSource>().mute = true;
        }
        obj.GetComponent<AudioSource>().clip = se;
        obj.GetComponent<AudioSource>().loop = false;
        obj.GetComponent<AudioSource>().Play();
    }

}
