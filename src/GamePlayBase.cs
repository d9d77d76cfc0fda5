using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;

/// <summary>
/// A game manager that is a room: it keeps the realtime room it plays in and handles the events
/// of its extension.
/// </summary>
public abstract class GamePlayBase<T> : ManagerSingleton<T>, IRoom where T : class, new()
{
    public Room room;
    protected List<IPlayer> players = new List<IPlayer>();

    public virtual List<IPlayer> playersInRoom
    {
        get { return players; }
    }

    public abstract void OnEventHandler(BaseEvent evt);

    public virtual void OnJoinZoom(Room joined)
    {
        room = joined;
    }
}
