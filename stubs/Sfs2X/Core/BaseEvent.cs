// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: events,
// their names and the listener delegate.
using System.Collections;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary args) { Type = type; Params = args; }
        public string Type { get; private set; }
        public IDictionary Params { get; private set; }
    }

    public class SFSEvent : BaseEvent
    {
        public SFSEvent(string type, IDictionary args) : base(type, args) { }
        public const string CONNECTION = "connection";                 // success (bool), errorMessage
        public const string CONNECTION_LOST = "connectionLost";        // reason: "manual" or "unknown"
        public const string CONNECTION_RESUME = "connectionResume";    // never raised (no reconnection)
        public const string LOGIN = "login";                           // user
        public const string LOGIN_ERROR = "loginError";                // errorMessage
        public const string ROOM_JOIN = "roomJoin";                    // room
        public const string ROOM_JOIN_ERROR = "roomJoinError";         // errorMessage
        public const string USER_ENTER_ROOM = "userEnterRoom";         // user, room
        public const string USER_EXIT_ROOM = "userExitRoom";           // user, room
        public const string PUBLIC_MESSAGE = "publicMessage";          // sender, message, room
        public const string EXTENSION_RESPONSE = "extensionResponse";  // cmd, params, room (if any)
    }
}
