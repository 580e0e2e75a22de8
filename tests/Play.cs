// Starts the game as the example does, its requests going through a proxy port on loopback:
// one of the portals that the tests start in process, or a free port where nothing listens.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static readonly Lazy<int> contestPortal = new Lazy<int>(() => StartPortal("--Contest:Id=spring", "--Contest:Title=Spring Cup"));
    public static readonly Lazy<int> freePlayPortal = new Lazy<int>(() => StartPortal());

    // A new run of the game with nobody logged in.
    public static Host Start(int proxyPort)
    {
        PlayerPrefs.DeleteAll();
        HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", proxyPort);
        return new Host();
    }

    // Runs the lines in turn and returns what the last one shows.
    public static String Do(this Host host, params String[] lines)
    {
        return lines.Select(host.Run).ToArray().Last();
    }

    // The network drops for the game's requests, and for its connection check too when asked.
    public static void Disconnect(Boolean connectionCheckToo)
    {
        WebProxy nowhere = new WebProxy("127.0.0.1", FreePort());
        HttpClient.DefaultProxy = nowhere;
        if (connectionCheckToo)
        {
            WebRequest.DefaultWebProxy = nowhere;
        }
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static int StartPortal(params String[] settings)
    {
        int port = FreePort();
        String[] args = new[] { "--urls", "http://127.0.0.1:" + port }.Concat(settings).ToArray();
        new Thread(() => Assembly.Load("GamePortal").EntryPoint.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
        for (int i = 0; i < 100; i++)
        {
            try
            {
                using TcpClient client = new TcpClient("127.0.0.1", port);
                return port;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        throw new TimeoutException("the portal did not start");
    }
}
