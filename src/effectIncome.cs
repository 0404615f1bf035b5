/*
 * Shows a short-lived income popup: init moves it to the given position, writes the same text into
 * five child labels, plays the income sound, then destroys the object one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class effectIncome : MonoBehaviour {

    private gameManager gm;
	// Use this for initialization
	void Start () {

    }
	
	public void init (string text,Vector3 pos) {
        
        gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        this.transform.position = pos;
        for (int i = 0; i < 5; i++) {
            this.transform.FindChild("Canvas/Panel/Text"+i).GetComponent<Text>().text = text;
        }
        gm.SendMessage("playSE", "income");
        // Every init call starts its own one-second removal timer.
        StartCoroutine(unload());
	}
    IEnumerator unload() {
        yield return new WaitForSeconds(1.0f);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
