// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: a joined
// room; SmartFox keeps UserList up to date from the server's join, enter and exit notices.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
    public class Room
    {
        public Room(int id, string name) { Id = id; Name = name; }
        public int Id { get; private set; }
        public string Name { get; internal set; }
        public List<User> UserList { get; } = new List<User>();
    }
}
