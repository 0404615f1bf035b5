/*
 * On start, applies the game manager's font to this object's Text and, when textid is not empty,
 * replaces its text with gm.getTextData for that id.
 */
using UnityEngine;
using UnityEngine.UI;

public class textManager : MonoBehaviour {
    private gameManager gm;
    
    [SerializeField]
    private string textid;
    
    // Use this for initialization
    void Start () {
        gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        
        Text textobj = this.GetComponent<Text>();
        
        if (textobj != null) {
            textobj.font = gm.font;
            if (textid!= string.Empty) {
                textobj.text = gm.getTextData(textid);
            }
        }
        
	}
	
	// Update is called once per frame
	void Update () {

     }
}
