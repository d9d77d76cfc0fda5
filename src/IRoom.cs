using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;

/// <summary>
/// Whatever takes the realtime events: GameManager.currentRoom gets every event NetworkEngine
/// receives (the log-in, the hall, the lobby), a mini game those of its extension.
/// </summary>
public interface IRoom
{
    List<IPlayer> playersInRoom { get; }
    void OnEventHandler(BaseEvent evt);
    void OnJoinZoom(Room room);
}
