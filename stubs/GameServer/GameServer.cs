// Stand-in for the game's server: TCP on 127.0.0.1 with the framing of the game's Server.cs and
// ProtocolParse.cs. It sends the verify code on connect, checks each frame's code, and answers each
// request from the request and what it holds in memory per account.
//   client frame: [int32 size][int32 verify code][int64 sid] then messages [int32 size][byte cmd][int32 counter][body]
//   server frame: [int32 header][int32 size][byte cmd][body]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServerStandIn
{
    public class Account
    {
        public long Uid;
        public string QhId = "", Name = "", Nick = "", Token = "";
        /// <summary>The cloud save: what the last upload said and held; the first gate until then.</summary>
        public string SaveTimeStamp = "";
        public int Gold, Gem, LastGateId = 1001, HeroNum;
        public byte[] ClientData = new byte[0];
        /// <summary>Friends both ways; the friends whose gift of power waits here; whom this account gave to on GiftDay.</summary>
        public List<Account> Friends = new List<Account>(), Gifts = new List<Account>(), GivenToday = new List<Account>();
        public string GiftDay = "";
        public int PowerGet;
        public List<Message> Messages = new List<Message>();
        public string FriendId { get { return Uid.ToString(); } }
        /// <summary>Days signed in the 28-day round that began on SignStart; the last day signed.</summary>
        public int SignCount;
        public DateTime SignStart, LastSign;
        /// <summary>The connection the account last logged in on.</summary>
        internal GameServer.Connection Conn;
    }

    /// <summary>A purchase: paid when the billing server says so, sure when the game confirms it got the items.</summary>
    public class Order
    {
        public long Id;
        public Account Account;
        public int[] Goods;
        public bool Paid, Sure;
    }

    public class Message
    {
        public long MailId;
        public string FriendId, Time, Text;
        public byte Type;
        public bool Read;
    }

    public class GameServer
    {
        const int MaxVerifyCode = 2146483647;
        readonly TcpListener listener;
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly Random random = new Random();
        long nextUid = 1000, nextSid = 1;
        public int Port { get; private set; }
        /// <summary>Heartbeats received, from every connection.</summary>
        public int BeatCount;

        public GameServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients) foreach (var c in clients) c.Close();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        internal class Connection
        {
            public Stream stream;
            public int factor, next;
            public Account account;
        }

        void Serve(TcpClient client)
        {
            var conn = new Connection { stream = client.GetStream() };
            try
            {
                SendVerifyCode(conn);
                var reader = new BinaryReader(conn.stream);
                while (true)
                {
                    int size = ReadInt(reader), code = ReadInt(reader);
                    conn.next += conn.factor;
                    if (conn.next > MaxVerifyCode) conn.next -= MaxVerifyCode;
                    if (code != conn.next) { Console.WriteLine("[server] bad verify code"); break; }
                    var payload = new Reader(reader.ReadBytes(size));
                    payload.Long();
                    while (payload.More)
                    {
                        var body = new Reader(payload.Bytes(payload.Int()));
                        byte cmd = body.Byte();
                        body.Int();
                        Handle(conn, cmd, body);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                client.Close();
                lock (clients) clients.Remove(client);
            }
        }

        static int ReadInt(BinaryReader r)
        {
            var b = r.ReadBytes(4);
            if (b.Length < 4) throw new EndOfStreamException();
            return b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3];
        }

        /// <summary>cmd 4: four codes; code4's third byte says which one holds the factor (third byte) and the base (low 16 bits).</summary>
        void SendVerifyCode(Connection conn)
        {
            int[] codes = new int[4];
            int index;
            lock (random)
            {
                for (int i = 0; i < 4; i++) codes[i] = random.Next(1, 255) << 16 | random.Next(0, 65536);
                index = random.Next(1, 5);
            }
            codes[3] = (codes[3] & ~0xFF0000) | index << 16;
            conn.factor = (codes[index - 1] >> 16) & 0xFF;
            conn.next = codes[index - 1] & 0xFFFF;
            var w = new Writer();
            foreach (var c in codes) w.Int(c);
            Send(conn, 4, w);
        }

        void Handle(Connection conn, byte cmd, Reader body)
        {
            if (cmd != 2 && cmd != 3 && conn.account == null)
            {
                Console.WriteLine("[server] not logged in: " + cmd);
                return;
            }
            switch (cmd)
            {
                case 2:
                    Interlocked.Increment(ref BeatCount);
                    Send(conn, 2, new Writer());
                    break;
                case 3:
                    Login(conn, body.Byte(), body.Long(), body.Str());
                    break;
                case 18:
                case 19:
                case 20:
                    Archive(conn, cmd, conn.account, body);
                    break;
                case 21:
                case 22:
                    lock (conn.account) SignIn(conn, cmd, conn.account, body);
                    break;
                case 25:
                case 27:
                case 30:
                    lock (orders) Send(conn, cmd, Shop(cmd, conn.account, body));
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 16:
                case 40:
                    lock (accounts) Send(conn, cmd, Friends(cmd, conn.account, body));
                    break;
                default:
                    Console.WriteLine("[server] no answer to command " + cmd);
                    break;
            }
        }

        /// <summary>cmd 3: a 360 account is found by its sign-in token (a guest token names its id); an inner one by uid.</summary>
        void Login(Connection conn, byte type, long uid, string token)
        {
            Account account;
            lock (accounts)
            {
                string key = type == 2 ? "qh:" + token.Substring(token.LastIndexOf('-') + 1) : "uid:" + uid;
                if (!accounts.TryGetValue(key, out account))
                {
                    account = new Account { Uid = type == 2 || uid == 0 ? ++nextUid : uid };
                    if (type == 2)
                    {
                        account.QhId = key.Substring(3);
                        account.Name = "guest" + account.QhId;
                        account.Nick = "游客" + account.QhId;
                    }
                    accounts[key] = account;
                }
                account.Token = token;
            }
            conn.account = account;
            account.Conn = conn;
            var w = new Writer();
            w.Byte(type).Str(token).Long(Interlocked.Increment(ref nextSid)).Long(account.Uid)
                .Str(account.QhId).Str(account.Name).Str("").Str("").Str("").Str(account.Nick)
                .Str(account.SaveTimeStamp).Str("tcp:127.0.0.1:" + Port);
            Send(conn, 3, w);
            lock (accounts) Send(conn, 16, Friends(16, account, null));
            lock (orders) foreach (var o in orders.Values) if (o.Account == account && o.Paid && !o.Sure) Send(conn, 26, PayNotify(o));
        }

        /// <summary>The goods: id, item (1 gold, 2 gem), amount, price in yuan.</summary>
        static readonly int[][] goods =
        {
            new[] { 101, 1, 1000, 1 }, new[] { 102, 1, 5500, 5 }, new[] { 103, 1, 12000, 10 }, new[] { 104, 1, 25000, 20 }, new[] { 105, 1, 66000, 50 },
            new[] { 201, 2, 60, 6 }, new[] { 202, 2, 300, 30 }, new[] { 203, 2, 680, 68 }, new[] { 204, 2, 1280, 128 }, new[] { 205, 2, 3280, 328 },
        };
        readonly Dictionary<long, Order> orders = new Dictionary<long, Order>();
        long nextOrderId = 100000;

        /// <summary>30 the goods; 25 an order for a good; 27 the game got an order's items. Called under the orders lock.</summary>
        Writer Shop(byte cmd, Account a, Reader body)
        {
            var w = new Writer();
            if (cmd == 30)
            {
                w.Short((short)goods.Length);
                foreach (var g in goods)
                {
                    string name = g[2] + (g[1] == 1 ? "金币" : "钻石");
                    var item = new Writer().Int(g[0]).Byte(1).Byte(1).Int(g[3]).Int(g[3]).Str(name).Str("").Str("").Str("").Int(g[1]).Int(g[2]);
                    w.Short((short)item.Length).Raw(item.ToArray());
                }
            }
            else if (cmd == 25)
            {
                int id = body.Int();
                var order = new Order { Id = ++nextOrderId, Account = a, Goods = Array.Find(goods, g => g[0] == id) };
                if (order.Goods != null) orders[order.Id] = order;
                w.Str("").Long(order.Goods == null ? 0 : order.Id).Str("").Str("");
            }
            else if (orders.TryGetValue(body.Long(), out var sure)) sure.Sure = true;
            return w;
        }

        /// <summary>What the billing server tells when an order is paid: the account gets PayNotify now, or at its next login.</summary>
        public void NotifyPaid(long orderId)
        {
            lock (orders)
            {
                var o = orders[orderId];
                o.Paid = true;
                try { if (o.Account.Conn != null) Send(o.Account.Conn, 26, PayNotify(o)); }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        public bool IsSure(long orderId)
        {
            lock (orders) return orders[orderId].Sure;
        }

        static Writer PayNotify(Order o)
        {
            return new Writer().Int(o.Goods[0]).Long(o.Id).Int(o.Goods[3]).Short(1).Short(8).Int(o.Goods[1]).Int(o.Goods[2]);
        }

        /// <summary>Added to the clock for the server's date (a test moves the date on).</summary>
        public TimeSpan DateOffset;
        DateTime Today { get { return DateTime.Now.Add(DateOffset).Date; } }

        /// <summary>The round's boxes: week, then what it holds (a hero id, or 2 gem); a missed day costs RepairPrice gems.</summary>
        static readonly int[][] weekBoxes = { new[] { 1, 2 }, new[] { 2, 1007 }, new[] { 3, 2 }, new[] { 4, 1011 } };
        const int RepairPrice = 50;

        /// <summary>21 the round: days signed, today signed, missed days and their price, the boxes.
        /// 22 sign (1 today, 2 a missed day): the day's award, or error 22 when it can't be signed.</summary>
        void SignIn(Connection conn, byte cmd, Account a, Reader body)
        {
            if (a.SignCount == 0 || a.SignCount == 28 && a.LastSign < Today) { a.SignCount = 0; a.SignStart = Today; }
            bool today = a.LastSign == Today;
            int missed = Math.Max(0, Math.Min((Today - a.SignStart).Days - a.SignCount + (today ? 1 : 0), 28 - a.SignCount));
            var w = new Writer();
            if (cmd == 21)
            {
                w.Byte((byte)a.SignCount).Byte((byte)(today ? 1 : 0)).Byte((byte)missed).Int(2).Int(RepairPrice).Short((short)weekBoxes.Length);
                foreach (var box in weekBoxes) w.Short(5).Int(box[1]).Byte((byte)box[0]);
                Send(conn, 21, w);
                return;
            }
            byte type = body.Byte();
            if (a.SignCount >= 28 || (type == 1 ? today : missed == 0))
            {
                Send(conn, 255, w.Byte(22).Str(type == 1 ? "今天已经签到了" : "没有可以补签的日子"));
                return;
            }
            a.SignCount++;
            if (type == 1) a.LastSign = Today;
            int day = a.SignCount;
            int[][] daily = { new[] { 3, 5 }, new[] { 4, 5 }, new[] { 2, 10 } };
            int[] award = day % 7 != 0 ? daily[day % 3] : new[] { weekBoxes[day / 7 - 1][1], weekBoxes[day / 7 - 1][1] == 2 ? 100 : 1 };
            Send(conn, 22, w.Byte(type).Int(2).Int(type == 2 ? RepairPrice : 0).Int(award[0]).Int(award[1]));
        }

        const int GiftPower = 1, PowerGetLimit = 20;
        long nextMailId;

        /// <summary>10 search (1: by friend id, 2: nearby strangers), 11 delete, 12 list and rank, 13 power (1: take the gifts, 2: give all),
        /// 14 add, 16 messages, 40 all messages read. Called under the accounts lock.</summary>
        Writer Friends(byte cmd, Account a, Reader body)
        {
            var w = new Writer();
            string today = Today.ToString("yyyy-MM-dd");
            if (a.GiftDay != today) { a.GiftDay = today; a.GivenToday.Clear(); a.PowerGet = 0; }
            switch (cmd)
            {
                case 10:
                    byte type = body.Byte();
                    string id = body.Str();
                    var found = new List<Account>();
                    foreach (var other in accounts.Values)
                        if (other != a && (type == 1 ? other.FriendId == id : !a.Friends.Contains(other)) && found.Count < 10) found.Add(other);
                    w.Byte(type).Short((short)found.Count);
                    foreach (var other in found) Item(w, a, other, 0);
                    break;
                case 11:
                    var gone = new List<string>();
                    for (int n = body.Short(); n > 0; n--)
                    {
                        string gid = body.Str();
                        var other = a.Friends.Find(f => f.FriendId == gid);
                        if (other == null) continue;
                        a.Friends.Remove(other); other.Friends.Remove(a);
                        gone.Add(other.FriendId);
                    }
                    w.Short((short)gone.Count);
                    foreach (var g in gone) w.Short((short)(2 + g.Length * 2)).Str(g);
                    break;
                case 12:
                    var ranked = new List<Account>(a.Friends) { a };
                    ranked.Sort((x, y) => x.LastGateId != y.LastGateId ? y.LastGateId.CompareTo(x.LastGateId) : x.Uid.CompareTo(y.Uid));
                    w.Str(a.FriendId).Int(ranked.IndexOf(a) + 1).Byte((byte)(a.Friends.TrueForAll(a.GivenToday.Contains) ? 1 : 0))
                        .Byte((byte)(a.Gifts.Count == 0 ? 1 : 0)).Int(a.PowerGet).Int(PowerGetLimit).Short((short)ranked.Count);
                    foreach (var f in ranked) Item(w, a, f, ranked.IndexOf(f) + 1);
                    break;
                case 13:
                    byte kind = body.Byte();
                    int power = body.Int(), limit = body.Int();
                    var done = new List<Account>();
                    if (kind == 1)
                    {
                        int n = Math.Max(0, Math.Min(a.Gifts.Count, Math.Min((PowerGetLimit - a.PowerGet) / GiftPower, (limit - power) / GiftPower)));
                        done.AddRange(a.Gifts.GetRange(0, n));
                        a.Gifts.RemoveRange(0, n);
                        a.PowerGet += n * GiftPower;
                    }
                    else
                        foreach (var f in a.Friends)
                        {
                            if (a.GivenToday.Contains(f)) continue;
                            a.GivenToday.Add(f);
                            f.Gifts.Add(a);
                            Tell(f, a, 2, a.Nick + "送给你" + GiftPower + "点体力");
                            done.Add(f);
                        }
                    w.Byte(kind).Int(kind == 1 ? done.Count * GiftPower : 0).Int(a.PowerGet).Int(PowerGetLimit).Short((short)done.Count);
                    foreach (var f in done) w.Short((short)(2 + f.FriendId.Length * 2)).Str(f.FriendId);
                    break;
                case 14:
                    string friendId = body.Str();
                    Account added = null;
                    foreach (var other in accounts.Values) if (other != a && other.FriendId == friendId) added = other;
                    if (added != null && !a.Friends.Contains(added))
                    {
                        a.Friends.Add(added); added.Friends.Add(a);
                        Tell(added, a, 1, a.Nick + "加你为好友");
                    }
                    w.Byte((byte)(added == null ? 0 : 1));
                    Vo(w, a, added ?? new Account(), 0);
                    break;
                case 16:
                    w.Long(a.Uid).Short((short)a.Messages.Count);
                    foreach (var m in a.Messages)
                    {
                        var item = new Writer().Long(m.MailId).Str(m.FriendId).Str(m.Time).Str(m.Text).Byte(m.Type).Byte((byte)(m.Read ? 1 : 0));
                        w.Short((short)item.Length).Raw(item.ToArray());
                    }
                    break;
                case 40:
                    foreach (var m in a.Messages) m.Read = true;
                    break;
            }
            return w;
        }

        void Tell(Account to, Account from, byte type, string text)
        {
            to.Messages.Insert(0, new Message { MailId = ++nextMailId, FriendId = from.FriendId, Time = DateTime.Now.ToString("MM-dd HH:mm"), Text = text, Type = type });
        }

        /// <summary>A list item: [int16 length][byte][the friend].</summary>
        static void Item(Writer w, Account me, Account f, int rank)
        {
            var vo = Vo(new Writer(), me, f, rank);
            w.Short((short)(vo.Length + 1)).Byte(0).Raw(vo.ToArray());
        }

        /// <summary>FriendVOResponse: id, photo, name, gate count, gold, gem, last gate, heroes, attack, rank, present waiting, can get.</summary>
        static Writer Vo(Writer w, Account me, Account f, int rank)
        {
            byte present = (byte)(me.Gifts.Contains(f) ? 1 : 0);
            return w.Str(f.FriendId).Str("").Str(f.Nick).Byte((byte)Math.Max(0, f.LastGateId - 1001)).Int(f.Gold).Int(f.Gem)
                .Int(f.LastGateId).Int(f.HeroNum).Int(0).Int(rank).Byte(present).Byte(present);
        }

        /// <summary>18: what the cloud save holds; 19: keeps an upload; 20: hands the save back.</summary>
        static void Archive(Connection conn, byte cmd, Account a, Reader body)
        {
            var w = new Writer();
            lock (a)
            {
                if (cmd == 20 && a.SaveTimeStamp == "")
                {
                    Send(conn, 255, w.Byte(20).Str("云端没有存档"));
                    return;
                }
                if (cmd == 19)
                {
                    a.Gold = body.Int(); a.Gem = body.Int(); a.LastGateId = body.Int(); a.HeroNum = body.Int();
                    a.ClientData = body.Bytes(body.Int());
                    a.SaveTimeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                if (cmd == 18) w.Byte((byte)(a.SaveTimeStamp == "" ? 0 : 1)).Int(a.Gold).Int(a.Gem).Int(a.LastGateId).Int(a.HeroNum);
                w.Str(a.SaveTimeStamp);
                if (cmd == 20) w.Int(a.ClientData.Length).Raw(a.ClientData);
            }
            Send(conn, cmd, w);
        }

        static void Send(Connection conn, byte cmd, Writer body)
        {
            var frame = new Writer().Int(0).Int(body.Length + 1).Byte(cmd);
            frame.Raw(body.ToArray());
            var bytes = frame.ToArray();
            lock (conn) conn.stream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>Network byte order, strings as an int16 count of UTF-16 characters.</summary>
    class Writer
    {
        readonly MemoryStream ms = new MemoryStream();
        public int Length { get { return (int)ms.Length; } }
        public byte[] ToArray() { return ms.ToArray(); }
        public Writer Byte(byte v) { ms.WriteByte(v); return this; }
        public Writer Short(short v) { return Byte((byte)(v >> 8)).Byte((byte)v); }
        public Writer Int(int v) { return Short((short)(v >> 16)).Short((short)v); }
        public Writer Long(long v) { return Int((int)(v >> 32)).Int((int)v); }
        public Writer Str(string v) { Short((short)v.Length); foreach (char c in v) Short((short)c); return this; }
        public Writer Raw(byte[] v) { ms.Write(v, 0, v.Length); return this; }
    }

    class Reader
    {
        readonly byte[] data;
        int pos;
        public Reader(byte[] data) { this.data = data; }
        public bool More { get { return pos < data.Length; } }
        public byte Byte() { return data[pos++]; }
        public short Short() { return (short)(Byte() << 8 | Byte()); }
        public int Int() { return (ushort)Short() << 16 | (ushort)Short(); }
        public long Long() { return (long)Int() << 32 | (uint)Int(); }
        public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(data, pos, b, 0, n); pos += n; return b; }
        public string Str() { int n = Short(); var c = new char[n]; for (int i = 0; i < n; i++) c[i] = (char)Short(); return new string(c); }
    }
}
