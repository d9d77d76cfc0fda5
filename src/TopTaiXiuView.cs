using UnityEngine;

/// <summary>
/// Tai Xiu top window (ui_top_taixiu): the day's biggest winners in one currency, from the
/// manager's last top reply.
/// </summary>
public class TopTaiXiuView : PopupBase
{
    public Transform grid;
    public GameObject itemPrefab;

    public override string uiName
    {
        get { return "ui_top_taixiu"; }
    }

    public void ShowTop(string currency)
    {
        for (int i = 0; i < grid.childCount; i++)
        {
            Destroy(grid.GetChild(i).gameObject);
        }
        PlayerModel[] players;
        if (!GamePlayBase<MiniGameTaiXiuManager>.Instance.tops.TryGetValue(currency, out players))
            return;
        foreach (PlayerModel player in players)
        {
            GameObject item = Instantiate(itemPrefab);
            item.SetActive(true);
            item.transform.SetParent(grid);
            item.transform.localScale = Vector3.one;
            item.name = "Item";
            item.GetComponent<TopItem>().SetData(player.userName, Utility.Convert.Chip(player.money) + " " + currency, string.Empty);
        }
    }
}
