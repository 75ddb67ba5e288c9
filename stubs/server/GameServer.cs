// Stand-in for the game's two web servers: games.example (the list of other games, their pictures,
// questions about a level) and records.example (records). It listens on 127.0.0.1 and the game reaches it
// as its http proxy. Answers are computed from what it receives and keeps; its only fixed content is www/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class GameServer
{
    readonly TcpListener listener;
    readonly string www;
    readonly Dictionary<string, List<(int record, DateTime day)>> records = new Dictionary<string, List<(int, DateTime)>>();
    public readonly List<string> questions = new List<string>();
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    public GameServer(int port, string www)
    {
        this.www = www;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Serve);
    }

    public static void Main(string[] args)
    {
        var server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8090, Path.Combine(AppContext.BaseDirectory, "www"));
        Console.WriteLine("Listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    async Task Serve()
    {
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Handle(client));
        }
    }

    void Handle(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var target = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            var (status, body) = Answer(new Uri(new Uri("http://localhost"), target));
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
        }
    }

    (string, byte[]) Answer(Uri uri)
    {
        var query = HttpUtility.ParseQueryString(uri.Query);
        var file = Path.Combine(www, Path.GetFileName(uri.AbsolutePath));
        if (uri.AbsolutePath == "/index.php" && query["question"] != null)
        {
            var question = query["game_name"] + " | " + query["level"] + " | " + query["question"];
            lock (questions)
                questions.Add(question);
            Console.WriteLine("Question: " + question);
            return ("200 OK", Encoding.UTF8.GetBytes("OK"));
        }
        if (uri.AbsolutePath == "/index.php" && query["record"] != null)
            return ("200 OK", Encoding.UTF8.GetBytes(Record(query["game"], int.Parse(query["record"]))));
        if (File.Exists(file))
            return ("200 OK", File.ReadAllBytes(file));
        return ("404 Not Found", Encoding.UTF8.GetBytes("Not found"));
    }

    /// <summary>Records,rank today,best today,rank this year,best ever,best of the day (1/0),best of the year (1/0)</summary>
    string Record(string game, int record)
    {
        lock (records)
        {
            if (!records.TryGetValue(game, out var list))
                records[game] = list = new List<(int, DateTime)>();
            var today = DateTime.Today;
            var day = list.Where(r => r.day == today).Select(r => r.record).ToList();
            var year = list.Where(r => r.day.Year == today.Year).Select(r => r.record).ToList();
            list.Add((record, today));
            return string.Join(",", "Records", day.Count(r => r > record) + 1, day.Append(record).Max(),
                year.Count(r => r > record) + 1, list.Max(r => r.record),
                day.All(r => r < record) ? 1 : 0, year.All(r => r < record) ? 1 : 0);
        }
    }
}
