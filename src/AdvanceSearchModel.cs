using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The advance search form (AdvanceSearchView) and the filter it puts on the lobby's room list.
/// </summary>
public class AdvanceSearchModel
{
    public bool hideEmtyTable { get; set; }
    public bool hideFullTable { get; set; }
    public bool sortByMoneyAsc { get; set; }
    public bool sortByMoneyDesc { get; set; }
    public int startMoney { get; set; }
    public int toMoney { get; set; }

    /// <summary>
    /// Rooms whose bet lies in [startMoney, toMoney], without the empty or full ones when asked,
    /// sorted by bet when asked (ascending wins if both are on).
    /// </summary>
    public List<LobbyRoomModel> Filter(IEnumerable<LobbyRoomModel> rooms)
    {
        IEnumerable<LobbyRoomModel> list = rooms.Where(r => r.bet >= startMoney && r.bet <= toMoney);
        if (hideEmtyTable)
            list = list.Where(r => r.players > 0);
        if (hideFullTable)
            list = list.Where(r => r.players < r.maxPlayers);
        if (sortByMoneyAsc)
            list = list.OrderBy(r => r.bet);
        else if (sortByMoneyDesc)
            list = list.OrderByDescending(r => r.bet);
        return list.ToList();
    }
}
