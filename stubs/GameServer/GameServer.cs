// Stand-in for the platform's two servers (web API and realtime) in one process, so that the realtime
// login can check the access token that the web login issued.
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;

public class GameServer
{
    public Store Store;
    public WebApi Web;
    public Realtime Realtime;
    public static readonly string DefaultData = System.IO.Path.Combine(System.AppContext.BaseDirectory, "data.json");
    public int HttpPort { get { return Web.Port; } }
    public int TcpPort { get { return Realtime.Port; } }
    public int TcpPort2 { get { return Realtime.Port2; } }

    /// <summary>Starts both servers. Port 0 picks a free port; tcpPort2 -1 means tcpPort + 1 (free when tcpPort is 0).</summary>
    public static GameServer Start(string dataPath, int httpPort, int tcpPort, int tcpPort2 = -1, string host = "127.0.0.1")
    {
        GameServer g = new GameServer { Store = new Store(dataPath) };
        if (httpPort == 0)
        {
            // HttpListener cannot bind port 0: take a free port from the system first.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        g.Realtime = new Realtime(g.Store, host, tcpPort, tcpPort2, "http://" + host + ":" + httpPort + "/img/");
        g.Web = new WebApi(g.Store, host, httpPort, g.Servers);
        System.Console.WriteLine("Web API on http://" + host + ":" + g.HttpPort + "/, realtime on " + host + ":" + g.TcpPort + " and " + host + ":" + g.TcpPort2);
        return g;
    }

    /// <summary>The data's servers; the first two are this process's two realtime listeners.</summary>
    JsonArray Servers(string host)
    {
        int[] ports = { TcpPort, TcpPort2 };
        return new JsonArray(Store.Arr("servers").Select((v, i) => (JsonNode)new JsonObject
        {
            ["name"] = Store.Str(v, "name"), ["host"] = host,
            ["port"] = i < 2 ? ports[i] : (int)v["port"], ["status"] = v["status"] == null ? 1 : (int)v["status"],
        }).ToArray());
    }

    public void Stop()
    {
        Web.Stop();
        Realtime.Stop();
    }
}
