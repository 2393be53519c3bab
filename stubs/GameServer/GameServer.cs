// A plain stand-in of the game's server, not the real one: it answers the client's protocol at DataStatic.Server,
// keeps its state in memory, and has plain GET routes (/admin/...) for the person trying the client. The fields and
// the answers marked enc go through the game's own AESEncrypt. Tests start it in their own process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer : IDisposable
{
    public class Transfer
    {
        public string User, Value, Sender;
        public bool Done;
    }

    public readonly List<Transfer> Transfers = new List<Transfer>();
    public readonly Dictionary<string, List<string>> Messages = new Dictionary<string, List<string>>();
    public readonly HashSet<string> TakenPorts = new HashSet<string>();
    public readonly ConcurrentQueue<Dictionary<string, string>> Ledger = new ConcurrentQueue<Dictionary<string, string>>();
    /// <summary>What Keluar, Logout, Gantung, AkhirBigSmall and KirimData received: the route, then the fields.</summary>
    public readonly ConcurrentQueue<(string route, Dictionary<string, string> fields)> Received = new ConcurrentQueue<(string, Dictionary<string, string>)>();
    public string NextDeal;
    public int Deals;

    static readonly string[] Deck = (from suit in "SHDC" from rank in "23456789TJQKA" select $"{suit}{rank}").ToArray();
    readonly HttpListener listener = new HttpListener();
    readonly Random random = new Random();

    public GameServer(string prefix)
    {
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    static void Main()
    {
        using (new GameServer(DataStatic.Server))
        {
            Console.WriteLine("Game server stand-in at " + DataStatic.Server);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public void Dispose() => listener.Close();

    public void AddTransfer(string user, string value, string sender) { lock (this) Transfers.Add(new Transfer { User = user, Value = value, Sender = sender }); }

    public void AddMessage(string user, string text) { lock (this) WaitingMessages(user).Add(text); }

    public void TakePort(string port) { lock (this) TakenPorts.Add(port); }

    void Listen()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string answer;
            try
            {
                var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                var fields = form.AllKeys.ToDictionary(k => k, k => AESEncrypt.Decrypt(form[k]));
                lock (this) answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString, fields);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                context.Response.StatusCode = 500;
                answer = e.Message;
            }
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
            context.Response.Close();
        }
    }

    string Answer(string route, System.Collections.Specialized.NameValueCollection query, Dictionary<string, string> fields)
    {
        string answer = Plain(route, query, fields);
        bool quiet = (route == "CekDeposit" && answer == "BELUMADAKIRIMAN") || (route == "CekPesan" && answer == "0");
        if (!quiet) Console.WriteLine($"{route} {string.Join(" ", fields.Select(f => f.Key + "=" + f.Value).Concat(query.AllKeys.Select(k => k + "=" + query[k])))} -> {answer}");
        bool encrypted = route == "PesanPertama" || route == "CekDeposit" || route == "Step" || route == "Step2";
        return encrypted ? AESEncrypt.Encrypt(answer) : answer;
    }

    string Plain(string route, System.Collections.Specialized.NameValueCollection query, Dictionary<string, string> fields)
    {
        switch (route)
        {
            case "PesanPertama":
                return string.Join(">", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PesanPertama.txt")));
            case "CekPort":
                return TakenPorts.Contains(fields["port"]) ? "0" : "1";
            case "CekPesan":
                if (fields["onoff"] == "Y") WaitingMessages(fields["user"]).Clear();
                return WaitingMessages(fields["user"]).Count > 0 ? "1" : "0";
            case "CekDeposit":
                var waiting = Transfers.FirstOrDefault(t => t.User == fields["user"] && !t.Done);
                return waiting == null ? "BELUMADAKIRIMAN" : $"KIRIMAN>{waiting.Value}>{waiting.Sender}";
            case "Pembukuan":
                Ledger.Enqueue(fields);
                var booked = Transfers.FirstOrDefault(t => t.User == fields["user"] && !t.Done && t.Value == fields["nilai"]);
                if (booked != null) booked.Done = true;
                return "Success";
            case "Keluar":
            case "Logout":
            case "Gantung":
                Received.Enqueue((route, fields));
                return TakenPorts.Contains(fields["port"]) ? "Fail" : "Success";
            case "AkhirBigSmall":
            case "KirimData":
                Received.Enqueue((route, fields));
                return "Success";
            case "Step":
            case "Step2":
                Deals++;
                string cards = NextDeal ?? string.Concat(Deck.OrderBy(_ => random.Next()).Take(7));
                NextDeal = null;
                return $"{cards} {Deals} {Deck.Length - 7} {DateTime.Now:HHmmss}";
            case "admin/transfer":
                AddTransfer(query["user"], query["value"], query["sender"] ?? "tidak ada");
                return "OK";
            case "admin/message":
                AddMessage(query["user"], query["text"]);
                return "OK";
            case "admin/takeport":
                TakePort(query["port"]);
                return "OK";
            case "admin/deal":
                NextDeal = query["cards"];
                return "OK";
        }
        throw new InvalidOperationException("no route " + route);
    }

    List<string> WaitingMessages(string user)
    {
        if (!Messages.ContainsKey(user)) Messages[user] = new List<string>();
        return Messages[user];
    }
}
