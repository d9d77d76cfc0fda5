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

    /// <summary>The mini games have no seats.</summary>
    public List<IPlayer> playersInRoom
    {
        get { return null; }
    }

    public abstract void OnEventHandler(BaseEvent evt);

    public void OnJoinZoom(Room joined)
    {
        room = joined;
    }
}
