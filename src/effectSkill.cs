/*
 * Shows a one-shot skill effect. init places it, loads the animation frames, sets the caption and
 * plays a sound. A coroutine then shows one frame every 0.1 seconds and destroys the object after
 * the tenth. Start is empty, so nothing is set up until init runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class effectSkill : DefenseRPG2 {
	
	private GameObject changeobj;
	private Sprite[] image;
	
	// Use this for initialization
	void Start () {
	}
	
	// Use this for initialization
	public void init (Vector3 positon,string effectimage,string text,Color clr,string sound,bool isswing) {
		// Start does nothing here, so the base lookup runs in init; otherwise gm is unset when the
		// sound plays.
		base.Start ();
		this.changeobj = this.transform.FindChild("Image").gameObject;
		//左右に揺らす
		if(isswing){
			positon.x = Random.Range(positon.x - 20.0f,positon.x + 20.0f);
		}
		this.transform.position = positon;
		Sprite clearimage = Resources.Load ("Image/background/backclear", typeof(Sprite)) as Sprite;
		// The ten slots are padded with the clear sprite: a four-sprite sheet plays four frames
		// and six blanks, about one second in all, and an empty name gives ten blanks.
		this.image = new Sprite[10];
		for(int i=0;i<this.image.Length;i++){
			this.image[i] = clearimage;
		}
		if(effectimage != string.Empty){
			Sprite[] sprite = Resources.LoadAll<Sprite> ("Image/effect/"+effectimage);
			for(int i=0;i<sprite.Length;i++){
				this.image[i] = sprite[i];
			}
		}
		this.transform.FindChild ("Canvas/Panel/Text").GetComponent<Text> ().color = clr;
		//テキストを表示
		this.transform.FindChild ("Canvas/Panel/Text").GetComponent<Text> ().text = text;
		this.transform.FindChild ("Canvas/Panel/Text_top").GetComponent<Text> ().text = text;
		this.transform.FindChild ("Canvas/Panel/Text_right").GetComponent<Text> ().text = text;
		this.transform.FindChild ("Canvas/Panel/Text_bottom").GetComponent<Text> ().text = text;
		this.transform.FindChild ("Canvas/Panel/Text_left").GetComponent<Text> ().text = text;
		//SE再生
		this.gm.SendMessage ("playSE",sound);
		//エフェクトを表示
		StartCoroutine (this.showEffect ());
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 画像を切り替えて表示
	/// </summary>
	/// <returns>IEnumerator.</returns>
	private IEnumerator showEffect(){
		for (int i = 0; i < this.image.Length; i++) {
			this.changeobj.GetComponent<SpriteRenderer>().sprite = this.image[i];
			yield return new WaitForSeconds(0.1f);
		}
		Destroy (this.gameObject);
	}
}
