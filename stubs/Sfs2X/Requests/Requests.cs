// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: the
// requests. Each gives the message line that SmartFox.Send writes (see Sfs2X.Core.Wire).
using Newtonsoft.Json.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
        JObject Message(SmartFox sfs);
    }

    public class LoginRequest : IRequest
    {
        readonly string userName, password, zoneName;
        readonly ISFSObject parameters;
        public LoginRequest(string userName, string password = "", string zoneName = "", ISFSObject parameters = null)
        {
            this.userName = userName; this.password = password; this.zoneName = zoneName; this.parameters = parameters;
        }
        public JObject Message(SmartFox sfs)
        {
            return new JObject { { "t", "login" }, { "user", userName }, { "pass", password }, { "zone", zoneName },
                { "params", Wire.ToToken((SFSObject)parameters ?? new SFSObject()) } };
        }
    }

    /// <summary>To the last joined room.</summary>
    public class PublicMessageRequest : IRequest
    {
        readonly string message;
        public PublicMessageRequest(string message) { this.message = message; }
        public JObject Message(SmartFox sfs)
        {
            return new JObject { { "t", "pubmsg" }, { "msg", message }, { "room", RoomId(sfs.LastJoinedRoom) } };
        }
        internal static int RoomId(Room r) { return r == null ? -1 : r.Id; }
    }

    /// <summary>id: the room's id (int) or name (string).</summary>
    public class JoinRoomRequest : IRequest
    {
        readonly object id;
        public JoinRoomRequest(object id) { this.id = id; }
        public JObject Message(SmartFox sfs)
        {
            return new JObject { { "t", "join" }, { "room", JToken.FromObject(id) } };
        }
    }

    /// <summary>Leaves the given room, or else the last joined one.</summary>
    public class LeaveRoomRequest : IRequest
    {
        readonly Room room;
        public LeaveRoomRequest(Room room) { this.room = room; }
        public JObject Message(SmartFox sfs)
        {
            return new JObject { { "t", "leave" }, { "room", PublicMessageRequest.RoomId(room ?? sfs.LastJoinedRoom) } };
        }
    }

    /// <summary>A zone-level request without a room ("room" -1), else to the room's extension.</summary>
    public class ExtensionRequest : IRequest
    {
        readonly string cmd;
        readonly ISFSObject parameters;
        readonly Room room;
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null)
        {
            cmd = extCmd; this.parameters = parameters; this.room = room;
        }
        public JObject Message(SmartFox sfs)
        {
            return new JObject { { "t", "ext" }, { "cmd", cmd }, { "params", Wire.ToToken((SFSObject)parameters ?? new SFSObject()) },
                { "room", PublicMessageRequest.RoomId(room) } };
        }
    }
}
