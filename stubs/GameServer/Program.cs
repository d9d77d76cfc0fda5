// Stand-in for the platform's servers: the command line. `--http [HOST:]PORT`, `--tcp [HOST:]PORT`,
// `--tcp2 PORT`, `--data FILE`; defaults 127.0.0.1:8080, 127.0.0.1:9933 (and 9934), data.json beside the program.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        string host = "127.0.0.1", data = GameServer.DefaultData;
        int http = 8080, tcp = 9933, tcp2 = -1;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string v = args[i + 1];
            int colon = v.LastIndexOf(':');
            if (colon > 0 && args[i] != "--data") host = v.Substring(0, colon);
            int port = args[i] == "--data" ? 0 : int.Parse(v.Substring(colon + 1));
            switch (args[i])
            {
                case "--http": http = port; break;
                case "--tcp": tcp = port; break;
                case "--tcp2": tcp2 = port; break;
                case "--data": data = v; break;
                default: Console.WriteLine("unknown option " + args[i]); return;
            }
        }
        GameServer.Start(data, http, tcp, tcp2, host);
        Thread.Sleep(Timeout.Infinite);
    }
}
