/*
 * Base for the game's scene behaviours: Start caches the game manager from the object named
 * GameManager, and also the UI, battle and skill managers when their objects exist.
 */
using UnityEngine;

public class DefenseRPG2 : MonoBehaviour {
	[SerializeField]
	protected gameManager gm;
	protected uiManager mm;
	protected battleManager bm;
	protected skillManager sm;

	// Use this for initialization
	protected void Start () {
		this.gm = GameObject.Find("GameManager").GetComponent<gameManager>();
		if(GameObject.Find("UIManager") != null){
			this.mm = GameObject.Find("UIManager").GetComponent<uiManager>();
		}
		// Without an object named battle, bm and sm stay null.
		if(GameObject.Find("battle") != null){
			this.bm = GameObject.Find("battle").GetComponent<battleManager>();
			this.sm = GameObject.Find("battle").GetComponent<skillManager>();
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
