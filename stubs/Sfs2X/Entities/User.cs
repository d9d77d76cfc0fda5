// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: a user.
namespace Sfs2X.Entities
{
    public class User
    {
        public User(int id, string name) { Id = id; Name = name; }
        public int Id { get; private set; }
        public string Name { get; private set; }
    }
}
