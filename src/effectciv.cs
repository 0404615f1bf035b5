/*
 * Moves a walking townsperson or a bird straight across the screen at constant speed, and destroys
 * it once it passes its goal coordinate. One of the init methods picks the animation, start point,
 * velocity and goal. Update then steps the position by velocity times frame time on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class effectCiv : MonoBehaviour{
	private Animator animator;
	private string mode;

	private float move_x;
	private float move_y;

	private float goal;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Only plays the quest image's down animation. mode stays unset and both speeds stay 0, so
	/// Update leaves the object standing and never destroys it.
	/// </summary>
	public void initQuest(QuestData questdata){
		animator = this.GetComponent<Animator>();
		animator.Play(questdata.image+"_down");
	}

	public void initCiv(string movemode){
		animator = this.GetComponent<Animator>();

		mode = movemode;

		move_x = 0;
		// Townspeople walk vertically at a random 8 to 12 units per second, so the 360-unit trip
		// between y 180 and -180 takes 30 to 45 seconds.
		move_y = Random.Range(8f,12f);

		if( movemode == "updown"){
			// The animation state is the object's own name plus a direction suffix.
			animator.Play(this.gameObject.name+"_down");

			Vector3 now = this.transform.position;
			now.x = 5f;
			now.y = 180f;
			this.transform.position = now;

			move_y *= -1;

			goal = -180f;

		}
		if( movemode == "downup"){
			animator.Play(this.gameObject.name+"_up");

			Vector3 now = this.transform.position;
			now.x = -5f;
			now.y = -180f;
			this.transform.position = now;

			move_y *= 1;

			goal = 180f;
		}
	}

	public void initBird(string movemode){
		animator = this.GetComponent<Animator>();
		
		mode = movemode;
		
		// Birds fly horizontally at 20 units per second across the 500 units from one x edge at
		// 250 to the other, a 25-second trip, at a random height between -100 and 100.
		move_x = 20;
		move_y = 0;
		
		if( movemode == "leftright"){
			animator.Play(this.gameObject.name+"_right");
			
			Vector3 now = this.transform.position;
			now.x = -250f;
			now.y = Random.Range(-100f,100f);
			this.transform.position = now;
			
			move_x *= 1;		
			
			goal = 250f;
		}
		if( movemode == "rightleft"){
			animator.Play(this.gameObject.name+"_left");
			
			Vector3 now = this.transform.position;
			now.x = 250f;
			now.y = Random.Range(-100f,100f);
			this.transform.position = now;
			
			move_x *= -1;

			goal = -250f;
		}
	}

	// Update is called once per frame
	void Update () {
		Vector3 now = this.transform.position;

		if( mode == "updown" && now.y <= goal ){
			GameObject.Destroy(this.gameObject);
		} else if( mode == "downup" && now.y >= goal){
			GameObject.Destroy(this.gameObject);
		} else if( mode == "leftright" && now.x >= goal ){
			GameObject.Destroy(this.gameObject);
		} else if( mode == "rightleft" && now.x <= goal){
			GameObject.Destroy(this.gameObject);
		} else {
			now.x += move_x * Time.deltaTime;
			now.y += move_y * Time.deltaTime;
			this.transform.position = now;
		}
	}
}
