using UnityEngine;
using System.Collections;

/// <summary>
/// Dust effect placed on a building. It removes itself one second later.
/// </summary>
public class effectBuild : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void init(GameObject obj){
		this.transform.position = obj.transform.position;
		StartCoroutine(unload());

	}

	private IEnumerator unload(){
		yield return (new WaitForSeconds (1f));
		GameObject.Destroy (this.gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
