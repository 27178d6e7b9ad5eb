// Plain stand-in for the online leaderboard, a game's server that can't be had: an HTTP server on this
// machine's loopback that keeps each username and score sent to /add/<username>/<score> as Highscore
// pairs and prints them. Built by the example host, which starts it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class LeaderboardServer {
    public readonly string url;
    public readonly List<Highscore> highscores = new List<Highscore>();
    private readonly HttpListener listener = new HttpListener();

    public LeaderboardServer() {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://" + probe.LocalEndpoint;
        probe.Stop();
        listener.Prefixes.Add(url + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve() {
        while (true) {
            HttpListenerContext context = listener.GetContext();
            string[] parts = context.Request.RawUrl.Split('/');
            if (parts.Length == 4 && parts[1] == "add" && int.TryParse(parts[3], out int score)) {
                Highscore entry = new Highscore(Uri.UnescapeDataString(parts[2]), score);
                lock (highscores) highscores.Add(entry);
                Console.WriteLine("leaderboard: " + entry.username + " " + entry.score);
            } else {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}
