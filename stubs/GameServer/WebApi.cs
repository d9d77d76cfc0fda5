// Stand-in for the platform's web API server: one path per ServerWeb URL constant, every reply
// {"status":1|0,"msg":"...","data":...} computed from the request and the Store; images are blank PNGs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

public class WebApi
{
    const string BadSession = "Phiên đăng nhập không hợp lệ!";
    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    class Req
    {
        public string Method, Host;
        public Dictionary<string, string> F = new Dictionary<string, string>();
        public string this[string key] { get { string v; return F.TryGetValue(key, out v) ? v : string.Empty; } }
        public string Img(string name) { return "http://" + Host + "/img/" + name; }
    }

    readonly Store s;
    readonly HttpListener listener = new HttpListener();
    readonly Func<string, JsonArray> servers;
    readonly Dictionary<string, Func<Req, JsonObject>> routes;
    public readonly int Port;

    public WebApi(Store store, string host, int port, Func<string, JsonArray> serverList)
    {
        s = store;
        servers = serverList;
        Port = port;
        routes = new Dictionary<string, Func<Req, JsonObject>>
        {
            ["login"] = Login, ["register"] = Register, ["quick_register"] = QuickRegister,
            ["event"] = r => Ok(new JsonArray(s.Arr("events").OrderBy(e => Store.Str(e, "created_time")).Select(e => e.DeepClone()).ToArray())),
            ["get_new_event"] = NewEvent, ["help"] = r => Ok(s.Arr("help").DeepClone()),
            ["list_mobile_card"] = r => Ok(new JsonArray(s.Arr("mobileCards").Select(c => (JsonNode)new JsonObject {
                ["name"] = Store.Str(c, "name"), ["url"] = r.Img(Store.Str(c, "logo")), ["amounts"] = c["amounts"].DeepClone(),
                ["exchange_rate"] = c["exchange_rate"].DeepClone() }).ToArray())),
            ["mobile_card"] = MobileCard, ["exchange_history"] = ExchangeHistory,
            ["list_item_info"] = r => Ok(new JsonArray(s.Arr("giftItems").Select(c => (JsonNode)new JsonObject {
                ["name"] = Store.Str(c, "name"), ["url"] = r.Img(Store.Str(c, "logo")) }).ToArray())),
            ["get_payment_method_list"] = r => Ok(s.Arr("paymentMethods").DeepClone()),
            ["get_sms_type"] = Sms,
            ["get_card_type"] = r => Ok(new JsonArray(s.Arr("cardTypes").Select(c => (JsonNode)new JsonObject {
                ["name"] = Store.Str(c, "name"), ["img"] = r.Img(Store.Str(c, "img")) }).ToArray())),
            ["card_charging"] = CardCharging,
            ["get_iap_product"] = r => Ok(s.Arr("iapProducts").DeepClone()),
            ["google_verify_billing"] = r => Auth(r) == null ? Fail(BadSession)
                : Fail(string.IsNullOrEmpty(r["receipt"]) ? "Thiếu thông tin giao dịch!" : "Giao dịch không được xác nhận!"),
            ["get_top_richest"] = r => Top(r, u => u.Money, "balance"),
            ["get_top_level_month"] = r => Top(r, u => u.Exp, "experience"),
            ["get_top_level_week"] = r => Top(r, u => u.WeekExp, "experience"),
            ["transfer"] = Transfer,
            ["get_money_exchange_rate"] = r => Ok(new JsonObject { ["ip_to_xu"] = s.Data["ipToXu"].DeepClone() }),
            ["money_exchange"] = MoneyExchange,
            ["send_fieldback"] = r =>
            {
                User user = Auth(r);
                if (user == null) return Fail(BadSession);
                if (string.IsNullOrEmpty(r["subject"]) || string.IsNullOrEmpty(r["content"])) return Fail("Tiêu đề và nội dung không được để trống!");
                lock (s.Lock) s.Feedback.Add(user.Name + ": " + r["subject"] + ": " + r["content"]);
                return Ok(null, "Đã nhận góp ý");
            },
            ["push_registration_id"] = r => Auth(r) == null ? Fail(BadSession)
                : string.IsNullOrEmpty(r["reg_id"]) ? Fail("Thiếu reg_id!") : Ok(null, "Đã đăng ký"),
            ["mail_inbox"] = r => Letters(r, true), ["mail_sent"] = r => Letters(r, false), ["mail_send"] = MailSend,
            ["buddy_list"] = r => Buddies(r, u => u.Friends), ["buddy_requests"] = r => Buddies(r, u => u.Requests),
            ["buddy_add"] = BuddyAdd, ["banner"] = Banner,
            ["server_list"] = r => Ok(servers(r.Host.Split(':')[0])),
        };
        listener.Prefixes.Add("http://" + host + ":" + port + "/");
        listener.Start();
        Task.Run(Loop);
    }

    public void Stop() { listener.Close(); }

    async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
            _ = Task.Run(() => Handle(ctx));
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        try
        {
            HttpListenerRequest q = ctx.Request;
            Req r = new Req { Method = q.HttpMethod, Host = q.Headers["Host"] ?? q.Url.Authority };
            string path = q.Url.AbsolutePath.Trim('/').ToLowerInvariant();
            byte[] body;
            string type = "application/json; charset=utf-8";
            if (path.StartsWith("img/"))
            {
                Console.WriteLine("HTTP " + r.Method + " /" + path);
                body = Png;
                type = "image/png";
            }
            else
            {
                Read(q, r.F);
                Console.WriteLine("HTTP " + r.Method + " /" + path + " " + string.Join(" ", r.F.Select(kv => kv.Key + "=" + kv.Value)));
                Func<Req, JsonObject> route;
                JsonObject reply;
                lock (s.Lock)
                    reply = routes.TryGetValue(path, out route) ? route(r) : Fail("Không tìm thấy: /" + path);
                if (route == null) ctx.Response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes(reply.ToJsonString(Json));
            }
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
        catch (Exception e)
        {
            Console.WriteLine("HTTP error: " + e.Message);
            try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
        }
    }

    /// <summary>Query fields, then the body's form fields (url-encoded or multipart).</summary>
    static void Read(HttpListenerRequest q, Dictionary<string, string> f)
    {
        var query = HttpUtility.ParseQueryString(q.Url.Query);
        foreach (string k in query.AllKeys) if (k != null) f[k] = query[k];
        if (!q.HasEntityBody) return;
        string text = new StreamReader(q.InputStream, Encoding.UTF8).ReadToEnd();
        string ct = q.ContentType ?? string.Empty;
        int b = ct.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
        if (b < 0)
        {
            var form = HttpUtility.ParseQueryString(text);
            foreach (string k in form.AllKeys) if (k != null) f[k] = form[k];
            return;
        }
        string boundary = "--" + ct.Substring(b + 9).Trim('"');
        foreach (string part in text.Split(boundary))
        {
            int end = part.IndexOf("\r\n\r\n");
            int n = part.IndexOf("name=\"");
            if (end < 0 || n < 0 || n > end) continue;
            string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
            string value = part.Substring(end + 4);
            f[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
        }
    }

    static JsonObject Ok(JsonNode data, string msg = "OK") { return new JsonObject { ["status"] = 1, ["msg"] = msg, ["data"] = data }; }
    static JsonObject Fail(string msg) { return new JsonObject { ["status"] = 0, ["msg"] = msg, ["data"] = null }; }

    User Auth(Req r) { return s.Auth(r["username"], r["accesstoken"]); }

    JsonObject UserTable(Req r, User u, string token)
    {
        return new JsonObject
        {
            ["acc_id"] = u.Id, ["username"] = u.Name, ["displayName"] = u.DisplayName, ["email"] = u.Email,
            ["firstname"] = u.DisplayName, ["lastname"] = string.Empty, ["mobile"] = u.Mobile, ["accesstoken"] = token,
            ["birthday"] = "1990-01-01 00:00:00", ["gender"] = 0, ["address"] = string.Empty, ["cp"] = r["cp"],
            ["email_active"] = u.EmailActive, ["mobile_active_time"] = u.MobileActiveTime, ["idnumber"] = string.Empty,
            ["avatar"] = r.Img(u.Avatar), ["experience"] = u.Exp, ["balance"] = u.Money, ["level"] = u.Level,
            ["vip_level"] = u.Vip, ["online_time"] = 0, ["friend_status"] = string.Empty,
            ["currencies"] = new JsonObject { ["IP"] = new JsonObject { ["balance"] = u.Money }, ["XU"] = new JsonObject { ["balance"] = u.Xu } },
        };
    }

    JsonObject Login(Req r)
    {
        User u = s.Find(r["username"]);
        if (u == null || u.Password == null || u.Password != r["password"]) return Fail("Tên đăng nhập hoặc mật khẩu không đúng!");
        return Ok(UserTable(r, u, s.Issue(u)), "Đăng nhập thành công");
    }

    JsonObject Register(Req r)
    {
        if (string.IsNullOrEmpty(r["username"]) || string.IsNullOrEmpty(r["password"])) return Fail("Các trường dữ liệu không được để trống.");
        if (s.Find(r["username"]) != null) return Fail("Tên đăng nhập đã tồn tại!");
        User u = s.Add(r["username"], r["password"], r["email"], (long)s.Data["newUser"]["money"], (long)s.Data["newUser"]["xu"]);
        return Ok(UserTable(r, u, s.Issue(u)), "Đăng ký thành công");
    }

    JsonObject QuickRegister(Req r)
    {
        if (string.IsNullOrEmpty(r["socialname"]) || string.IsNullOrEmpty(r["accesstoken"])) return Fail("Thiếu thông tin đăng nhập mạng xã hội!");
        User u = s.Social(r["socialname"], r["accesstoken"]);
        return Ok(UserTable(r, u, s.Issue(u)), "Đăng nhập thành công");
    }

    JsonObject NewEvent(Req r)
    {
        JsonNode[] fresh = s.Arr("events").Where(e => Store.Str(e, "event_type") == "NEW").Select(e => e.DeepClone()).ToArray();
        if (fresh.Length == 0) return new JsonObject { ["status"] = 0, ["msg"] = "Không có sự kiện mới" };
        return Ok(new JsonArray(fresh));
    }

    JsonObject MobileCard(Req r)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        JsonNode card = s.Arr("mobileCards").FirstOrDefault(c => Store.Str(c, "name") == r["card_type"]);
        long amount;
        if (card == null || !long.TryParse(r["amount"], out amount) || !card["amounts"].AsArray().Any(a => (long)a == amount))
            return Fail("Loại thẻ hoặc mệnh giá không hợp lệ!");
        long price = (long)Math.Round(amount * (double)card["exchange_rate"]);
        if (u.Money < price) return Fail("Số dư không đủ để đổi thẻ này!");
        s.Pay(u, -price, 0);
        string pin = Digits(12), serial = Digits(11);
        JsonObject rec = new JsonObject { ["created_time"] = Store.Now(), ["card_type"] = card["name"].ToString(), ["card_pin"] = pin,
            ["card_amount"] = amount, ["card_serial"] = serial, ["status"] = "confirm_success" };
        u.Exchanges.Insert(0, rec);
        return Ok(new JsonObject { ["card_id"] = u.Exchanges.Count.ToString(), ["card_pin"] = pin, ["card_serial"] = serial,
            ["card_type"] = card["name"].ToString(), ["card_expiredate"] = DateTime.Now.AddYears(1).ToString(Store.TimeFormat),
            ["status"] = "confirm_success" }, "Đổi thẻ thành công");
    }

    static string Digits(int n) { return string.Concat(Enumerable.Range(0, n).Select(i => RandomNumberGenerator.GetInt32(10))); }

    JsonObject ExchangeHistory(Req r)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        int page;
        if (!int.TryParse(r["page"], out page) || page < 1) page = 1;
        const int size = 5;
        return Ok(new JsonArray(u.Exchanges.Skip((page - 1) * size).Take(size).Select(e => e.DeepClone()).ToArray()));
    }

    JsonObject Sms(Req r)
    {
        string telco = r["telco"].ToLowerInvariant();
        JsonArray list = new JsonArray();
        foreach (JsonNode p in s.Arr("sms"))
        {
            JsonObject t = p["templates"].AsObject();
            // A carrier this package has no template for gets the package's default template only.
            bool known = telco.Length == 0 || t.Any(kv => telco.Contains(kv.Key));
            string template = known && telco.Length > 0 ? t.First(kv => telco.Contains(kv.Key)).Value.ToString() : Store.Str(p, "template");
            JsonObject o = new JsonObject { ["code"] = Store.Str(p, "code"), ["fee"] = Store.Str(p, "fee"), ["gold_value"] = Store.Str(p, "gold_value"),
                ["img"] = r.Img(Store.Str(p, "img")), ["template"] = template,
                ["sms_sample"] = "'" + string.Format(template, r["username"]) + "' gửi " + Store.Str(p, "code") };
            if (known) o["templates"] = t.DeepClone();
            list.Add(o);
        }
        return Ok(list);
    }

    JsonObject CardCharging(Req r)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        string type = r["card_type"], pin = r["pin"].Trim(), serial = r["serial"].Trim();
        if (!s.Arr("cardTypes").Any(c => Store.Str(c, "name") == type)) return Fail("Loại thẻ không hợp lệ!");
        if (pin.Length == 0) return Fail("Mã thẻ không được để trống!");
        if (type == "IP")
        {
            JsonNode code = s.Arr("giftCodes").FirstOrDefault(c => string.Equals(Store.Str(c, "code"), pin, StringComparison.OrdinalIgnoreCase));
            if (code == null) return Fail("Mã quà tặng không đúng!");
            if (!u.UsedCodes.Add(Store.Str(code, "code"))) return Fail("Bạn đã dùng mã quà tặng này rồi!");
            s.Pay(u, (long)code["amount"], 0);
            return Ok(null, "Nhận quà tặng thành công " + (long)code["amount"] + " IP");
        }
        if (serial.Length == 0) return Fail("Số serial không được để trống!");
        if (!pin.All(char.IsDigit) || !serial.All(char.IsDigit)) return Fail("Mã thẻ và serial chỉ gồm chữ số!");
        JsonNode card = s.Arr("chargeCards").FirstOrDefault(c => Store.Str(c, "type") == type && Store.Str(c, "pin") == pin && Store.Str(c, "serial") == serial);
        if (card == null || !s.UsedCards.Add(pin)) return Fail("Thẻ không hợp lệ hoặc đã được sử dụng!");
        double rate = (double)s.Arr("paymentMethods").First(m => Store.Str(m, "method") == "SCRATCH_CARD")["exchange_rate"];
        long got = (long)Math.Round((long)card["amount"] * rate);
        s.Pay(u, got, 0);
        return Ok(null, "Nạp thẻ thành công " + got + " IP");
    }

    JsonObject Top(Req r, Func<User, long> key, string field)
    {
        return Ok(new JsonArray(s.Users.Values.OrderByDescending(key).Take(10).Select(u => (JsonNode)new JsonObject {
            ["username"] = u.Name, [field] = key(u), ["avatar"] = r.Img(u.Avatar) }).ToArray()));
    }

    JsonObject Transfer(Req r)
    {
        double fee = (double)s.Data["transferFee"];
        if (r.Method == "GET")
            return Auth(r) == null ? Fail(BadSession) : Ok(new JsonObject { ["fee"] = fee });
        User from = s.Auth(r["from_user"], r["accesstoken"]);
        if (from == null) return Fail(BadSession);
        User to = s.Find(r["to_user"]);
        if (to == null) return Fail("Người nhận " + r["to_user"] + " không tồn tại!");
        if (to == from) return Fail("Không thể chuyển cho chính mình!");
        long amount;
        if (!long.TryParse(r["amount"], out amount) || amount <= 0 || amount % 1000 != 0) return Fail("Số tiền chuyển không hợp lệ!");
        if (r["currency"] != "IP") return Fail("Loại tiền không hợp lệ!");
        if (from.Money < amount) return Fail("Số dư IP không đủ!");
        long got = amount - (long)Math.Round(amount * fee);
        s.Pay(from, -amount, 0);
        s.Pay(to, got, 0);
        return Ok(null, "Chuyển thành công " + got + " IP cho " + to.Name);
    }

    JsonObject MoneyExchange(Req r)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        if (r["currency_from"] != "IP" || r["currency_to"] != "XU") return Fail("Chỉ hỗ trợ đổi IP sang XU!");
        long amount;
        if (!long.TryParse(r["amount"], out amount) || amount <= 0) return Fail("Số tiền không hợp lệ!");
        if (u.Money < amount) return Fail("Số dư IP không đủ!");
        long xu = (long)Math.Round(amount * (double)s.Data["ipToXu"]);
        s.Pay(u, -amount, xu);
        return Ok(null, "Đổi thành công " + amount + " IP được " + xu + " XU");
    }

    JsonObject Letters(Req r, bool inbox)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        List<Letter> list = s.Mail.Where(l => inbox ? l.To == u.Name && !l.Delivered : l.From == u.Name).Reverse().ToList();
        if (inbox) list.ForEach(l => l.Delivered = true);
        return Ok(new JsonArray(list.Select(l => (JsonNode)new JsonObject { ["msgid"] = l.Id.ToString(), ["from"] = l.From,
            ["to"] = l.To, ["subject"] = l.Subject, ["content"] = l.Content, ["created_time"] = l.Time }).ToArray()));
    }

    JsonObject MailSend(Req r)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        if (s.Find(r["to"]) == null) return Fail("Người nhận " + r["to"] + " không tồn tại!");
        if (r["to"] == u.Name) return Fail("Không thể gửi thư cho chính mình!");
        if (string.IsNullOrEmpty(r["subject"]) || string.IsNullOrEmpty(r["content"])) return Fail("Tiêu đề và nội dung không được để trống!");
        s.Send(u.Name, r["to"], r["subject"], r["content"]);
        return Ok(null, "Gửi thư thành công");
    }

    JsonObject Buddies(Req r, Func<User, List<string>> list)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        return Ok(new JsonArray(list(u).Select(s.Find).Where(b => b != null).Select(b => (JsonNode)new JsonObject {
            ["username"] = b.Name, ["level"] = b.Level, ["exp"] = b.Exp, ["avatar"] = r.Img(b.Avatar) }).ToArray()));
    }

    JsonObject BuddyAdd(Req r)
    {
        User u = Auth(r);
        if (u == null) return Fail(BadSession);
        User b = s.Find(r["buddy"]);
        if (b == null) return Fail("Người chơi " + r["buddy"] + " không tồn tại!");
        if (b == u) return Fail("Không thể kết bạn với chính mình!");
        if (u.Friends.Contains(b.Name)) return Fail(b.Name + " đã là bạn của bạn!");
        if (u.Requests.Remove(b.Name))
        {
            // The other user asked first: adding them accepts the request.
            u.Friends.Add(b.Name);
            b.Friends.Add(u.Name);
            return Ok(null, "Bạn và " + b.Name + " đã là bạn bè");
        }
        if (b.Requests.Contains(u.Name)) return Fail("Bạn đã gửi lời mời kết bạn tới " + b.Name + " rồi!");
        b.Requests.Add(u.Name);
        return Ok(null, "Đã gửi lời mời kết bạn tới " + b.Name);
    }

    JsonObject Banner(Req r)
    {
        JsonArray banners = s.Arr("banners");
        return Ok(new JsonObject
        {
            ["items"] = new JsonArray(banners.Select(b => (JsonNode)new JsonObject { ["image_url"] = r.Img(Store.Str(b, "image")), ["target_url"] = Store.Str(b, "url") }).ToArray()),
        });
    }
}
