using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tai Xiu history window (ui_history_taixiu): the manager's rows, newest first. The row template
/// has one Text per column (number, time, sides, result, stakes, win), in that order.
/// </summary>
public class HistoryTaiXiuView : PopupBase
{
    public Transform grid;
    public GameObject itemPrefab;

    public override string uiName
    {
        get { return "ui_history_taixiu"; }
    }

    public override void Start()
    {
        base.Start();
        var results = GamePlayBase<MiniGameTaiXiuManager>.Instance.results;
        for (int i = results.Count - 1; i >= 0; i--)
        {
            GameObject item = Instantiate(itemPrefab);
            item.SetActive(true);
            item.transform.SetParent(grid);
            item.transform.localScale = Vector3.one;
            item.name = "Item";
            Text[] columns = item.GetComponentsInChildren<Text>();
            for (int j = 0; j < columns.Length && j < results[i].Length; j++)
            {
                columns[j].text = results[i][j];
            }
        }
    }
}
