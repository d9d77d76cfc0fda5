// Replacement for the realtime (SmartFoxServer 2X) client API, written from the game's calls: the
// client. Connect opens a TCP connection on a background task that reads message lines (see
// Sfs2X.Core.Wire); every event is queued and delivered only by ProcessEvents, on the caller's thread,
// which also keeps MySelf, LastJoinedRoom and the rooms' user lists.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        class Link
        {
            public TcpClient Tcp = new TcpClient();
            public StreamWriter Writer;
            public volatile bool Up, Manual;
        }

        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly ConcurrentQueue<object> queue = new ConcurrentQueue<object>(); // BaseEvent, or a server line (JObject)
        readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        Link link;

        public bool IsConnected { get { Link l = link; return l != null && l.Up; } }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }

        public void AddEventListener(string type, EventListenerDelegate listener)
        {
            if (!listeners.ContainsKey(type)) listeners[type] = new List<EventListenerDelegate>();
            listeners[type].Add(listener);
        }

        /// <summary>
        /// An empty body here, so nothing is measured and no PING_PONG events are raised, unlike
        /// SmartFoxServer 2X, where enabling it pings the server periodically and reports the lag
        /// through PING_PONG events.
        /// </summary>
        public void EnableLagMonitor(bool enabled) { }

        /// <summary>Ignored while connecting or connected. Raises CONNECTION with success true or false.</summary>
        public void Connect(string host, int port)
        {
            if (link != null) return;
            Link l = link = new Link();
            Task.Run(() => Run(l, host, port));
        }

        /// <summary>
        /// Closes the connection and forgets the user and rooms now; CONNECTION_LOST with reason "manual"
        /// follows, and may come after a new connection's events, so it clears nothing.
        /// </summary>
        public void Disconnect()
        {
            Link l = link;
            if (l == null) return;
            link = null;
            l.Manual = true;
            l.Up = false;
            l.Tcp.Close();
            Forget();
        }

        void Forget()
        {
            MySelf = null;
            LastJoinedRoom = null;
            rooms.Clear();
        }

        /// <summary>Writes the request's line; dropped when not connected.</summary>
        public void Send(IRequest request)
        {
            Link l = link;
            if (l == null || !l.Up) return;
            string line = Wire.Line(request.Message(this));
            lock (l)
            {
                try { l.Writer.WriteLine(line); }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            }
        }

        void Run(Link l, string host, int port)
        {
            StreamReader reader;
            try
            {
                l.Tcp.Connect(host, port);
                NetworkStream s = l.Tcp.GetStream();
                l.Writer = new StreamWriter(s, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                reader = new StreamReader(s, Encoding.UTF8);
            }
            catch (Exception e)
            {
                Interlocked.CompareExchange(ref link, null, l);
                l.Tcp.Close();
                queue.Enqueue(Ev(SFSEvent.CONNECTION, "success", false, "errorMessage", e.Message));
                return;
            }
            l.Up = true;
            queue.Enqueue(Ev(SFSEvent.CONNECTION, "success", true));
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null) queue.Enqueue(Wire.Parse(line));
            }
            catch (Exception) { }
            l.Up = false;
            Interlocked.CompareExchange(ref link, null, l);
            l.Tcp.Close();
            queue.Enqueue(Ev(SFSEvent.CONNECTION_LOST, "reason", l.Manual ? "manual" : "unknown"));
        }

        /// <summary>Delivers the queued events to their listeners, on the calling thread.</summary>
        public void ProcessEvents()
        {
            object item;
            while (queue.TryDequeue(out item))
            {
                BaseEvent evt = item as BaseEvent ?? Read((JObject)item);
                if (evt == null) continue;
                if (evt.Type == SFSEvent.CONNECTION_LOST && (string)evt.Params["reason"] != "manual") Forget();
                List<EventListenerDelegate> ls;
                if (listeners.TryGetValue(evt.Type, out ls))
                    foreach (EventListenerDelegate listener in ls.ToArray()) listener(evt);
            }
        }

        BaseEvent Read(JObject m)
        {
            Room room;
            rooms.TryGetValue(m["room"]?.Type == JTokenType.Integer ? (int)m["room"] : -1, out room);
            switch ((string)m["t"])
            {
                case "login":
                    MySelf = new User((int)m["id"], (string)m["name"]);
                    return Ev(SFSEvent.LOGIN, "user", MySelf);
                case "loginError":
                    return Ev(SFSEvent.LOGIN_ERROR, "errorMessage", (string)m["msg"]);
                case "join":
                    JToken r = m["room"];
                    int id = (int)r["id"];
                    if (!rooms.TryGetValue(id, out room)) rooms[id] = room = new Room(id, (string)r["name"]);
                    room.Name = (string)r["name"];
                    room.UserList.Clear();
                    room.UserList.AddRange(r["users"].Select(UserOf));
                    LastJoinedRoom = room;
                    return Ev(SFSEvent.ROOM_JOIN, "room", room);
                case "joinError":
                    return Ev(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", (string)m["msg"]);
                case "userEnter":
                case "userExit":
                    User user = UserOf(m["user"]);
                    bool enter = (string)m["t"] == "userEnter";
                    if (room != null)
                    {
                        room.UserList.RemoveAll(u => u.Id == user.Id);
                        if (enter) room.UserList.Add(user);
                        else if (MySelf != null && user.Id == MySelf.Id)
                        {
                            rooms.Remove(room.Id);
                            if (LastJoinedRoom == room) LastJoinedRoom = rooms.Values.LastOrDefault();
                        }
                    }
                    return Ev(enter ? SFSEvent.USER_ENTER_ROOM : SFSEvent.USER_EXIT_ROOM, "user", user, "room", room);
                case "pubmsg":
                    return Ev(SFSEvent.PUBLIC_MESSAGE, "sender", UserOf(m["sender"]), "message", (string)m["msg"], "room", room);
                case "ext":
                    BaseEvent evt = Ev(SFSEvent.EXTENSION_RESPONSE, "cmd", (string)m["cmd"], "params", Wire.FromToken(m["params"]));
                    if (room != null) evt.Params["room"] = room;
                    return evt;
            }
            return null;
        }

        static User UserOf(JToken u) { return new User((int)u["id"], (string)u["name"]); }

        static BaseEvent Ev(string type, params object[] keysAndValues)
        {
            var args = new Hashtable();
            for (int i = 0; i < keysAndValues.Length; i += 2) args[keysAndValues[i]] = keysAndValues[i + 1];
            return new SFSEvent(type, args);
        }
    }
}
