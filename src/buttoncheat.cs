/*
 * Opens the passcode menu after five taps within five seconds. The first tap restarts countTime,
 * which zeroes counttouch after five seconds. The fifth tap calls init on mm.menucheatpass and
 * resets the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class buttoncheat : DefenseRPG2 {
	[SerializeField]
	int counttouch;
	private bool isstart;

	// Use this for initialization
	void Start () {
		base.Start ();
		isstart = false;
		counttouch = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void touchcheat(){
		if (counttouch == 0) {
			StopAllCoroutines ();
			StartCoroutine (countTime ());
		}
		counttouch++;
		if (counttouch >= 5) {
			gm.SendMessage ("playSE", "cheat");
			mm.menucheatpass.GetComponent<menucheatpass>().init();
			counttouch = 0;
		}
	}

	IEnumerator countTime(){
		yield return new WaitForSeconds (5);	
		counttouch = 0;
	}

}
