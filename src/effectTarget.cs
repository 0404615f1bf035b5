using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class effectTarget : DefenseRPG2 {

	// Use this for initialization
	void Start () {
	}

	// Use this for initialization
	public void init (Vector3 pos) {
		// Managers are found here, not in Start, since init may be called right after spawning.
		base.Start ();
		this.gm.SendMessage("playSE","target");
		this.gameObject.transform.position = pos;
		// The target marker removes itself after 0.5 s.
		StartCoroutine (this.delete(0.5f));
	}

	// Update is called once per frame
	void Update () {
	}

	//指定時間たったら消す
	private IEnumerator delete(float second){
		yield return new WaitForSeconds (second);
		Destroy (this.gameObject);
	}
}
