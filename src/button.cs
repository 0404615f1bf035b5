/*
 * A menu button built on DefenseRPG2, which provides gm and mm. click reports the touch to gm and
 * forwards buttonid to menuobject's click handler. clickimage reads a prefix in buttonid, loads
 * the matching icon and localized name and text, and shows them in the alert dialog.
 */
using UnityEngine;

public class button : DefenseRPG2
{
    public GameObject menuobject;
    public string buttonid;
    public string buttontype;
    /// <summary>
    /// Excluded from Unity serialization and cleared in Start.
    /// </summary>
    [System.NonSerialized] public bool isSelected;

    // Use this for initialization
    new void Start()
    {
        base.Start();
        this.isSelected = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void click()
    {
        gm.touchButton(this.gameObject,this.buttontype);
        // SendMessage calls a method named click on menuobject's components, passing buttonid as
        // the argument.
        menuobject.SendMessage("click", buttonid);
    }

    void clickimage()
    {
        // An empty buttonid shows no dialog.
        if (this.buttonid != string.Empty)
        {
            Sprite image = null;
            string alerttext = string.Empty;
            string name = string.Empty;
            // Ids are a prefix plus a number; e.g. special3 selects sprite 3 of the icon_special
            // sheet and entry 3 of the special table. The checks are separate ifs, so a later
            // match replaces earlier values.
            if (this.buttonid.IndexOf("special") > -1)
            {
                int no = int.Parse(this.buttonid.Replace("special", string.Empty));
                image = Resources.LoadAll<Sprite>("Image/icon/icon_special")[no];
                var dataTable = new SpecialDataTable();
                alerttext = "\n\n" + dataTable.field[no].text[gm.language];
                name = dataTable.field[no].name[gm.language];
            }
            if (this.buttonid.IndexOf("statusup") > -1)
            {
                int no = int.Parse(this.buttonid.Replace("statusup", string.Empty));
                image = Resources.LoadAll<Sprite>("Image/icon/icon_statusup")[no];
                var dataTable = new StatusupDataTable();
                alerttext = "\n\n" + dataTable.field[no].text[gm.language];
                name = dataTable.field[no].name[gm.language];
            }
            if (this.buttonid.IndexOf("statusdown") > -1)
            {
                int no = int.Parse(this.buttonid.Replace("statusdown", string.Empty));
                image = Resources.LoadAll<Sprite>("Image/icon/icon_statusdown")[no];
                var dataTable = new StatusdownDataTable();
                alerttext = "\n\n" + dataTable.field[no].text[gm.language];
                name = dataTable.field[no].name[gm.language];

            }
            // Ids containing ORB are item ids, looked up whole through gm.
            if (this.buttonid.IndexOf("ORB") > -1)
            {
                var itemdata = gm.getFindItemData(this.buttonid);
                image = Resources.Load<Sprite>("Image/Icon/Item/" + itemdata.icon);
                alerttext = "\n\n" + itemdata.text[gm.language];
                name = itemdata.name[gm.language];
            }


            mm.dialogalert.GetComponent<dialogalert>().init(image, alerttext, name, "click");

        }

    }
}
