/*
 * Stores system settings and an array of play-data slots as JSON strings in PlayerPrefs, under the
 * keys systemdata and playdata. It reads from and writes to the gameManager on the same object.
 * When the bundled Data/savedata text resource is non-empty, play-data reads use it instead of
 * PlayerPrefs, while saves still write to PlayerPrefs.
 */
using UnityEngine;

public class fileManager : MonoBehaviour
{
    gameManager gm;
    /// <summary>
    /// Slot count, used only when the playdata key is first created.
    /// </summary>
    [SerializeField]
    int slotnum;

    // Use this for initialization
    void Start()
    {
        gm = GetComponent<gameManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadSystemdata()
    {
        // A missing or empty entry creates default settings and saves them immediately.
        if (PlayerPrefs.GetString("systemdata") == null || PlayerPrefs.GetString("systemdata") == string.Empty)
        {
            print("新建系统存档");
            gm.systemData = new SystemData();
            gm.systemData.version = gm.getVersion();
            gm.systemData.mutebgm = false;
            gm.systemData.mutese = false;
            SaveSystemdata();
        }
        else
        {
            print("读取系统存档");
            string json = PlayerPrefs.GetString("systemdata");
            gm.systemData = LitJson.JsonMapper.ToObject<SystemData>(json);
        }
    }

    public void SaveSystemdata()
    {
        print("保存系统存档");
        string _json = LitJson.JsonMapper.ToJson(gm.systemData);
        PlayerPrefs.SetString("systemdata", _json);
    }

    public void LoadPlaydata(int datano)
    {

        PlayData[] plarydatas;
        // The first run stores an array of slotnum empty slots. Later runs prefer the bundled save
        // text when it is non-empty.
        if (PlayerPrefs.GetString("playdata") == null || PlayerPrefs.GetString("playdata") == string.Empty)
        {
            print("新建游戏存档 槽数" + slotnum);
            plarydatas = new PlayData[slotnum];
            string _json = LitJson.JsonMapper.ToJson(plarydatas);
            PlayerPrefs.SetString("playdata", _json);
        }
        else
        {
			TextAsset textasset = Resources.Load("Data/savedata") as TextAsset;
            string json = string.Empty;
			if(textasset.text == string.Empty)
			{
				print("读取游戏存档");
				json = PlayerPrefs.GetString("playdata");
			}
			else
			{
				print("读取固定存档");
				json = textasset.text;
			}
            plarydatas = LitJson.JsonMapper.ToObject<PlayData[]>(json);
        }

        // An empty slot leaves gm.playData as it was.
        if (plarydatas[datano] == null)
        {

        }
        else
        {
            print("槽" + datano + "读取游戏存档");
            gm.playData = plarydatas[datano];
        }

    }

    public void SavePlaydata(int datano)
    {
        // Reads the stored array, stamps the current time on gm.playData, replaces slot datano and
        // writes the whole array back. It expects the key created by LoadPlaydata.
        string json = PlayerPrefs.GetString("playdata");
        PlayData[] plarydata = LitJson.JsonMapper.ToObject<PlayData[]>(json);
        gm.playData.datetime = System.DateTime.Now;
        plarydata[datano] = gm.playData;
        string _json = LitJson.JsonMapper.ToJson(plarydata);
        PlayerPrefs.SetString("playdata", _json);
    }

    public PlayData[] getPlayData()
    {
        TextAsset textasset = Resources.Load("Data/savedata") as TextAsset;
        string json = string.Empty;
        if (textasset.text == string.Empty)
        {
            json = PlayerPrefs.GetString("playdata");
        }
        else
        {
            json = textasset.text;
        }
        PlayData[] plarydatas = LitJson.JsonMapper.ToObject<PlayData[]>(json);
        return plarydatas;
    }

}
