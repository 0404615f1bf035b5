/*
 * Looks up localized strings by id from the Data/localtext JSON resource. getTextData scans
 * linearly and returns the first match's text for the given language index. When the id is absent,
 * it logs the id and returns null.
 */
using UnityEngine;

public class classManager : MonoBehaviour
{
    gameManager gm;
    LocaltextData[] localtext;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// localtext has to be filled by LoadLocalText before this is called.
    /// </summary>
    public string getTextData(string textid, int language)
    {
        string textdata = null;
        for (int i = 0; i < localtext.Length; i++)
        {
            if (textid == localtext[i].id)
            {
                textdata = localtext[i].text[language];
                break;
            }
        }
        if (textdata == null) Debug.Log("「" + textid + "」: 无文本");
        return textdata;
    }
    
    private void LoadLocalText()
    {
        TextAsset textasset = Resources.Load("Data/localtext") as TextAsset;
        localtext = LitJson.JsonMapper.ToObject<LocaltextData[]>(textasset.text);

    }


}
