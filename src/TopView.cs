/*
 * Shows a popup with three leaderboards: richest players, top level this month and top level this
 * week. Each leaderboard fills its own grid. Button i, its fetch method and grid i line up by
 * index 0, 1 and 2, so the three lists must stay in that order. Each fetch asks the server only
 * while its grid is empty, and its callback checks again before adding rows. A list is therefore
 * loaded once per popup, and later tab clicks reuse it. The monthly list is requested as soon as
 * the popup starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopView : PopupBase
{
    public List<Button> lstButton;
    public List<GameObject> lstPanel;
    public List<Transform> lstGrid;
    public GameObject itemPrefab;
    public override string uiName { get { return "ui_top"; } }

    public override void Start()
    {
        SetNameButton();
        base.Start();
        lstButton[0].onClick.AddListener(() => { GetTopRichest(); });
        lstButton[1].onClick.AddListener(() => { GetTopLevelMonth(); });
        lstButton[2].onClick.AddListener(() => { GetTopLevelWeek(); });
        GetTopLevelMonth();
    }


    private void SetNameButton()
    {
        // The label ends with the device's current month number, for example 3 during March.
        lstButton[1].GetComponentInChildren<Text>().text = "Tốp cao thủ tháng: " + DateTime.Now.Month;
        lstButton[2].GetComponentInChildren<Text>().text = "Tốp cao thủ tuần";
    }

    //Danh sách triệu phú
    public void GetTopRichest()
    {
        Hashtable data = new Hashtable();
        // An empty grid means the list has not been loaded yet; once rows exist, clicking the tab
        // again sends no request.
        if (lstGrid[0].childCount <= 0)
            ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_GET_TOP_RICHEST, null, CheckRichest, new object[] { data });
    }

    public void CheckRichest(bool isDone, WWW response, System.Collections.IDictionary json)
    {
        if (isDone)
        {
            // Checking the grid again here stops a second response, from a click made before the
            // first one returned, from adding duplicate rows.
            if (json.Contains("data") && lstGrid[0].childCount <= 0)
            {
                // The data value must be an ArrayList of Hashtables; each entry's balance is
                // formatted through Utility.Convert.Chip before display.
                ArrayList topRichest = (ArrayList)json["data"];
                foreach(Hashtable item in topRichest)
                {
                    InitItem(lstGrid[0], item["username"].ToString(), Utility.Convert.Chip(item["balance"].ToString()), item["avatar"].ToString());
                }
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Vui lòng kiểm tra lại đường truyền!");
        }
    }

    //Danh sách cao thủ tháng
    public void GetTopLevelMonth()
    {
        Hashtable data = new Hashtable();
        if (lstGrid[1].childCount <= 0)
            ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_GET_TOP_LEVEL_MONTH, null, CheckLevel, new object[] { data });
    }


    public void CheckLevel(bool isDone, WWW response, System.Collections.IDictionary json)
    {
        if (isDone)
        {
            if (json.Contains("data") && lstGrid[1].childCount <= 0)
            {
                ArrayList topLevelMonth = (ArrayList)json["data"];
                foreach (Hashtable item in topLevelMonth)
                {
                    // Entries missing a username, experience or avatar are skipped rather than
                    // shown partly.
                    if (lstGrid != null && item != null && item["username"] != null && item["experience"] != null && item["avatar"] != null)
                        InitItem(lstGrid[1], item["username"].ToString(), Utility.Convert.Chip(item["experience"].ToString()), item["avatar"].ToString());
                }
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Vui lòng kiểm tra lại đường truyền!");
        }
    }

    //Danh sách cao thủ tuần
    public void GetTopLevelWeek()
    {
        Hashtable data = new Hashtable();
        if (lstGrid[2].childCount <= 0)
            ServerWeb.HttpSimpleAuthentication(ServerWeb.URL_GET_TOP_LEVEL_WEEK, null, CheckLevelWeek, new object[] { data });
    }

    public void CheckLevelWeek(bool isDone, WWW response, System.Collections.IDictionary json)
    {
        if (isDone)
        {
            if (json.Contains("data") && lstGrid[2].childCount <= 0)
            {
                ArrayList topLevelWeek = (ArrayList)json["data"];
                foreach (Hashtable item in topLevelWeek)
                {
                    if(lstGrid != null && item != null && item["username"] != null && item["experience"] != null && item["avatar"] != null)
                    InitItem(lstGrid[2], item["username"].ToString(), Utility.Convert.Chip(item["experience"].ToString()), item["avatar"].ToString());
                }
            }
        }
        else
        {
            UIManager.Instance.ShowMessage("Vui lòng kiểm tra lại đường truyền!");
        }
    }

    private void InitItem(Transform _parent, string _userName, string _value, string _avatar)
    {
        GameObject item = Instantiate(itemPrefab);
        item.transform.SetParent(_parent);
        // SetParent keeps world scale by default, so under a scaled canvas the local scale would
        // drift; resetting it to 1 makes each row match the prefab's size.
        item.transform.localScale = new Vector3(1, 1, 1);
        item.transform.name = "Item";
        item.GetComponent<TopItem>().SetData(_userName, _value, _avatar);
    }

}
