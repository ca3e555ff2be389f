// Stands in for the game's server. Answers the client's API calls (POST <any>/gate_N.php,
// user_regist.php, user_change_password.php, form field `bin`) from accounts kept in memory, and in
// a file when one is given (read at start, written after each call), serves plain pages for
// /web/*.php and one small PNG for any image path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	public class Present
	{
		public string Id;
		public int Type;			// 0 gold, 1 crystal
		public int Value;
		public int MessageIndex;
		public string Date;
		public int Life;			// days, -1 = no limit
	}

	public class Account
	{
		public string UniqueId, DragonId, Session, PrevSession, Password, Mail, PushToken;
		public int Announce = 1, Search = 1, Registered, Preregistration, Push = 1, InfoCheck = 1;
		public bool RegistPending;
		public Dictionary<string, int> Param = new Dictionary<string, int>();
		public string BuyWepon = "1" + new string('0', 31);
		public List<Present> Presents = new List<Present>();

		public Account Copy()
		{
			Account c = (Account)MemberwiseClone();
			c.Param = new Dictionary<string, int>(Param);
			c.Presents = new List<Present>(Presents);	// presents are never changed, only removed
			return c;
		}
	}

	/// <summary>What the accounts file holds.</summary>
	public class Stored
	{
		public int Counter;
		public List<Account> Accounts;
	}

	public class GameServer : IDisposable
	{
		public static readonly (string Id, int Num)[] PaymentItems =
			{ ("crystal_s", 5), ("crystal_m", 20), ("crystal_l", 50), ("crystal_xs", 1), ("crystal_xm", 100) };
		static readonly string[] NoSession = { "gate_1", "gate_6", "gate_17", "gate_19", "gate_27" };
		static readonly string[] Elements = { "fire", "ice", "wind" };
		static readonly string[] Ranges = { "short", "middle", "large" };
		// Base64's '+' and any non-ASCII text are written as they are, not as \u escapes.
		static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };
		static readonly byte[] Png = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAACAAAAAICAIAAAAX52r4AAAAFklEQVR42mM4sUCDpohh1IJRCwa/BQAGmZAQWoyoXQAAAABJRU5ErkJggg==");

		readonly object sync = new object();
		readonly string dataDir, accountsFile;
		readonly List<Account> accounts = new List<Account>();
		readonly Dictionary<int, string> messages = new Dictionary<int, string> { { 0, "Welcome gift" }, { 1, "Daily bonus" } };
		readonly Dictionary<string, Queue<int>> failures = new Dictionary<string, Queue<int>>();
		readonly List<(string ProductId, string OrderId)> purchases = new List<(string, string)>();
		readonly Random random = new Random();
		HttpListener listener;
		Task loop;
		int counter;
		string version = "1.08";
		bool maintenance;
		DateTime? clock;

		public Action<string> Log;

		/// <param name="dataDir">Folder holding Databases/*.bytes (the game's price tables); default
		/// &lt;app dir&gt;/Resources.</param>
		/// <param name="accountsFile">File keeping the accounts across restarts; null keeps them in
		/// memory only.</param>
		public GameServer(string dataDir = null, string accountsFile = null)
		{
			this.dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "Resources");
			this.accountsFile = accountsFile;
			if (accountsFile == null || !File.Exists(accountsFile)) return;
			Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(accountsFile), Fields);
			accounts.AddRange(stored.Accounts);
			counter = stored.Counter;
		}

		//------------------------------------------------ start / stop

		/// <summary>Listens on prefix (e.g. http://127.0.0.1:8765), or on a free loopback port when
		/// null; returns the address without the trailing slash.</summary>
		public string Start(string prefix = null)
		{
			for (int attempt = 0; ; attempt++)
			{
				string p = prefix;
				if (p == null)
				{
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					p = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				if (!p.EndsWith("/")) p += "/";
				listener = new HttpListener();
				listener.Prefixes.Add(p);
				try { listener.Start(); }
				catch (HttpListenerException) when (prefix == null && attempt < 5) { continue; }
				loop = Task.Run(Loop);
				return p.TrimEnd('/');
			}
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Stop();
			listener.Close();
			try { loop.Wait(2000); } catch (AggregateException) { }
			listener = null;
		}

		public void Dispose() { Stop(); }

		//------------------------------------------------ test hooks

		/// <summary>The next `times` calls of api (e.g. "gate_19") answer NG with code (0: a body that
		/// is not JSON).</summary>
		public void FailNext(string api, int code, int times = 1)
		{
			lock (sync)
			{
				api = Path.GetFileNameWithoutExtension(api);
				if (!failures.ContainsKey(api)) failures[api] = new Queue<int>();
				for (int i = 0; i < times; i++) failures[api].Enqueue(code);
			}
		}

		/// <summary>Registers a paid purchase: one gate_28 receipt of productId (and orderId, if
		/// given) verifies.</summary>
		public void AddPurchase(string productId, string orderId = null)
		{
			lock (sync) purchases.Add((productId, orderId));
		}

		/// <summary>Version sent by gate_27 and gate_19; above 1.08 forces the client's update.</summary>
		public void SetVersion(string v) { lock (sync) version = v; }

		/// <summary>While on, every API answers NG 3 (maintenance).</summary>
		public void SetMaintenance(bool on) { lock (sync) maintenance = on; }

		/// <summary>Fixes the `date` the server sends (null = the real clock).</summary>
		public void SetClock(DateTime? now) { lock (sync) clock = now; }

		/// <summary>A copy of the account with this dragon id or unique id, or null.</summary>
		public Account GetAccount(string id)
		{
			lock (sync) return accounts.FirstOrDefault(a => a.DragonId == id || a.UniqueId == id)?.Copy();
		}

		//------------------------------------------------ HTTP

		async Task Loop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				try { Handle(ctx); }
				catch (Exception e)
				{
					Log?.Invoke("error " + e.Message);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			string file = path.Substring(path.LastIndexOf('/') + 1);
			string baseUrl = ctx.Request.Url.GetLeftPart(UriPartial.Authority);
			string body;
			using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			string type = "application/json; charset=utf-8", line;
			byte[] answer;
			if (file.EndsWith(".png") || file.EndsWith(".jpg"))
			{
				answer = Png;
				type = "image/png";
				line = "image";
			}
			else if (path.Contains("/web/"))
			{
				answer = Encoding.UTF8.GetBytes(Page(Path.GetFileNameWithoutExtension(file)));
				type = "text/html; charset=utf-8";
				line = "page";
			}
			else if (file.EndsWith(".php"))
			{
				Dictionary<string, string> q = null;
				string text;
				try { q = Decode(Form(body).GetValueOrDefault("bin", "")); } catch (Exception) { }
				if (q == null) text = Ng(1);
				else lock (sync)
				{
					text = Api(Path.GetFileNameWithoutExtension(file), q, baseUrl);
					if (accountsFile != null)
					{
						File.WriteAllText(accountsFile + ".new", JsonSerializer.Serialize(new Stored { Counter = counter, Accounts = accounts }, Fields));
						File.Move(accountsFile + ".new", accountsFile, true);
					}
				}
				answer = Encoding.UTF8.GetBytes(text);
				line = (q == null ? "undecodable bin" : string.Join(" ", q.Select(kv => kv.Key + "=" + kv.Value)))
					+ " -> " + (text.Contains("\"NG\"") ? text : "OK");
			}
			else
			{
				ctx.Response.StatusCode = 404;
				answer = new byte[0];
				line = "not found";
			}
			Log?.Invoke(ctx.Request.HttpMethod + " " + path + " " + line);
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = answer.Length;
			ctx.Response.OutputStream.Write(answer, 0, answer.Length);
			ctx.Response.Close();
		}

		static Dictionary<string, string> Form(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
				form[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
			}
			return form;
		}

		static string Page(string name)
		{
			string[] actions =
				name.StartsWith("eula") ? new[] { "accept", "cancel" } :
				name == "maintenance" ? new[] { "maintenance_update" } :
				name == "check_game_version" ? new[] { "game_update" } :
				name.StartsWith("specialized_commercial_code") || name.StartsWith("fund_settlement_law") ? new[] { "close" } :
				new string[0];
			string links = string.Concat(actions.Select(a => " <a href=\"#" + a + "\">" + a + "</a>"));
			return "<!DOCTYPE html><html><head><title>" + name + "</title></head><body><p>" + name
				+ " (stand-in page)." + links + "</p></body></html>";
		}

		//------------------------------------------------ encoding (Base64 with each pair of characters swapped)

		public static string Swap(string s)
		{
			char[] c = s.ToCharArray();
			for (int i = 0; i + 1 < c.Length; i += 2) { char t = c[i]; c[i] = c[i + 1]; c[i + 1] = t; }
			return new string(c);
		}

		public static string Encode(string json) { return Swap(Convert.ToBase64String(Encoding.UTF8.GetBytes(json))); }

		public static Dictionary<string, string> Decode(string bin)
		{
			// A form encoder that leaves '+' unescaped turns it into a space; Base64 has no spaces.
			string json = Encoding.UTF8.GetString(Convert.FromBase64String(Swap(bin.Replace(' ', '+'))));
			using (JsonDocument doc = JsonDocument.Parse(json))
				return doc.RootElement.EnumerateObject().ToDictionary(p => p.Name,
					p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
						: p.Value.ValueKind == JsonValueKind.Null ? "" : p.Value.GetRawText());
		}

		static string Head(string state, int code)
		{
			return JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "state", state }, { "err_code", code }, { "err_msg", code == 0 ? "" : "error " + code } }, Plain);
		}

		static string Ok(Dictionary<string, object> fields)
		{
			return "{\"head\":" + Head("OK", 0) + ",\"bin\":" + JsonSerializer.Serialize(Encode(JsonSerializer.Serialize(fields, Plain)), Plain) + "}";
		}

		static string Ng(int code) { return "{\"head\":" + Head("NG", code) + "}"; }

		//------------------------------------------------ APIs

		string Now() { return (clock ?? DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

		// The client takes the session id from every session API's answer (all but user_regist's),
		// so each answer issues a new one; the one before stays valid for a request the client
		// re-sends after losing the answer.
		Dictionary<string, object> S(Account a, bool rotate = true)
		{
			if (rotate)
			{
				a.PrevSession = a.Session;
				a.Session = Guid.NewGuid().ToString("N");
			}
			return new Dictionary<string, object> { { "session_id", a.Session }, { "date", Now() } };
		}

		static Dictionary<string, object> With(Dictionary<string, object> d, string k, object v) { d[k] = v; return d; }

		static int Int(Dictionary<string, string> q, string k)
		{
			int v;
			return int.TryParse(q.GetValueOrDefault(k, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
		}

		string Api(string api, Dictionary<string, string> q, string baseUrl)
		{
			Queue<int> fail;
			if (failures.TryGetValue(api, out fail) && fail.Count > 0)
			{
				int code = fail.Dequeue();
				return code == 0 ? "<html>error</html>" : Ng(code);
			}
			if (maintenance) return Ng(3);
			Account a = null;
			if (!NoSession.Contains(api))
			{
				string session = q.GetValueOrDefault("session_id", "");
				a = accounts.FirstOrDefault(x => x.DragonId == q.GetValueOrDefault("dragon_id", ""));
				if (a == null) return Ng(100);
				if (session == "" || (session != a.Session && session != a.PrevSession)) return Ng(102);
			}
			switch (api)
			{
			case "gate_6": return Ok(new Dictionary<string, object>());
			case "gate_27": return Ok(new Dictionary<string, object> { { "version", version }, { "download_page", baseUrl + "/web/download.php" } });
			case "gate_1": return Ok(new Dictionary<string, object> { { "apple_review", 0 } });
			case "gate_17": return Ok(new Dictionary<string, object> { { "unique_id", NewAccount(null).UniqueId } });
			case "gate_19":
				{
					string uid = q.GetValueOrDefault("unique_id", "");
					if (uid == "") return Ng(201);
					Account u = accounts.FirstOrDefault(x => x.UniqueId == uid) ?? NewAccount(uid);
					u.PrevSession = u.Session;
					u.Session = Guid.NewGuid().ToString("N");
					return Ok(With(LoginSet(u), "version", version));
				}
			case "gate_4":
				{
					string mail = q.GetValueOrDefault("mail_address", ""), pw = q.GetValueOrDefault("password", "");
					Account t = accounts.FirstOrDefault(x => pw != "" && (mail != "" ? x.Mail == mail : x.Password == pw));
					if (t == null && mail != "" && accounts.Any(x => x.Mail == mail)) return Ng(202);
					if (t == null) return Ng(201);
					if (t.Session == null) t.Session = Guid.NewGuid().ToString("N");
					return Ok(With(LoginSet(t), "unique_id", t.UniqueId));
				}
			case "gate_22": a.PushToken = q.GetValueOrDefault("token", ""); return Ok(S(a));
			case "gate_3":
				return Ok(With(S(a), "ad", string.Join(",", new[] { "slide", "center", "banner" }.Select((n, i) =>
					i + "," + baseUrl + "/img/ad_" + n + ".png," + baseUrl + "/web/ad_" + n + ".php"))));
			case "gate_0": return Ok(S(a));
			case "gate_18": a.InfoCheck = 0; return Ok(S(a));
			case "gate_24": a.Announce = Int(q, "is_on"); return Ok(S(a));
			case "gate_25": a.Search = Int(q, "is_on"); return Ok(S(a));
			case "gate_15": a.Push = 1; return Ok(S(a));
			case "gate_26": a.Push = 0; return Ok(S(a));
			case "gate_13": a.Password = NewCode(); return Ok(With(S(a), "mail_id", a.Password));
			case "gate_23": a.Password = NewCode(); return Ok(S(a));
			case "gate_21":
				if (a.Registered == 1) return Ng(200);
				a.Announce = Int(q, "is_announce");
				a.Search = Int(q, "is_search");
				a.Password = NewCode();
				a.RegistPending = true;
				return Ok(With(S(a), "mail_id", a.Password));
			case "gate_10":
				// The pending registration completes here, as if the player's mail had arrived.
				if (a.RegistPending) { a.Registered = 1; a.RegistPending = false; }
				return Ok(With(With(With(S(a), "info_check", a.InfoCheck), "is_registed", a.Registered), "num_presents", a.Presents.Count));
			case "gate_16": return Ok(With(S(a), "inquiry_id", "Q" + (++counter)));
			case "gate_2":
			case "gate_5": return Ok(With(With(S(a), "num_presents", a.Presents.Count), "info_check", a.InfoCheck));
			case "user_regist":
				{
					string mail = q.GetValueOrDefault("mail_address", "");
					if (mail == "" || accounts.Any(x => x != a && x.Mail == mail)) return Ng(200);
					a.Mail = mail;
					a.Password = q.GetValueOrDefault("password", "");
					a.Registered = 1;
					return Ok(S(a, false));
				}
			case "user_change_password":
				if (a.Password == null || q.GetValueOrDefault("old_password", "") != a.Password) return Ng(202);
				a.Password = q.GetValueOrDefault("new_password", "");
				return Ok(S(a));
			case "gate_8": return Presents(a, q);
			case "gate_28": return Verify(a, q);
			case "gate_29": return Command(a, q);
			}
			return Ng(1);
		}

		Account NewAccount(string uniqueId)
		{
			Account a = new Account { UniqueId = uniqueId ?? Guid.NewGuid().ToString("N"), DragonId = (100001 + accounts.Count).ToString() };
			foreach (string k in new[] { "stage", "level", "shot_power_level", "shot_speed_level", "magic_level", "wall_level" })
				a.Param[k] = 1;
			foreach (string k in new[] { "prologue", "tutorial_no", "gold", "crystal_free", "crystal_android", "crystal_ios",
				"equip_wepon", "equip_magic_1", "equip_magic_2", "equip_magic_3", "exp", "shot_knockback_level",
				"shot_critical_level", "shot_multi_level", "exp_bonus_level", "all_atack_magic_level", "tower_level",
				"tower_blast_level", "tower_shotgun_level", "trap_power_level", "trap_slowly_level" })
				a.Param[k] = 0;
			foreach (string e in Elements) foreach (string r in Ranges) a.Param[e + "_" + r + "_level"] = 0;
			// Twelve starting presents (more than one page of ten), gold and crystal in turn.
			for (int i = 0; i < 12; i++)
				Give(a, i % 2, i % 2 == 0 ? 100 * (i / 2 + 1) : i / 2 + 1, i < 6 ? 0 : 1, i % 3 == 0 ? -1 : 7);
			accounts.Add(a);
			return a;
		}

		string Give(Account a, int type, int value, int messageIndex, int life)
		{
			Present p = new Present { Id = "P" + (++counter).ToString("D6"), Type = type, Value = value,
				MessageIndex = messageIndex, Date = (clock ?? DateTime.Now).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Life = life };
			a.Presents.Add(p);
			return p.Id;
		}

		string NewCode()
		{
			const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			string code;
			do code = new string(Enumerable.Range(0, 8).Select(i => chars[random.Next(chars.Length)]).ToArray());
			while (accounts.Any(x => x.Password == code));
			return code;
		}

		Dictionary<string, object> FullParam(Account a)
		{
			Dictionary<string, object> p = a.Param.ToDictionary(kv => kv.Key, kv => (object)kv.Value);
			p["buy_wepon"] = a.BuyWepon;
			return p;
		}

		Dictionary<string, object> LoginSet(Account a)
		{
			return new Dictionary<string, object> {
				{ "dragon_id", a.DragonId }, { "session_id", a.Session }, { "is_announce", a.Announce },
				{ "is_registed", a.Registered }, { "is_search", a.Search }, { "is_preregistration", a.Preregistration },
				{ "num_presents", a.Presents.Count }, { "info_check", a.InfoCheck }, { "push", a.Push }, { "date", Now() },
				{ "payment_item_list", PaymentItems.Select(i => new Dictionary<string, object> { { "product_id", i.Id }, { "num", i.Num } }).ToList() },
				{ "game_param", FullParam(a) } };
		}

		string Presents(Account a, Dictionary<string, string> q)
		{
			Dictionary<string, object> changed = null;
			// Ids already claimed are skipped, so a re-sent claim does no harm.
			foreach (string id in q.GetValueOrDefault("remove_present", "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				Present p = a.Presents.FirstOrDefault(x => x.Id == id);
				if (p == null) continue;
				a.Param[p.Type == 0 ? "gold" : "crystal_free"] += p.Value;
				a.Presents.Remove(p);
				changed = new Dictionary<string, object> { { "gold", a.Param["gold"] }, { "crystal_free", a.Param["crystal_free"] } };
			}
			Dictionary<string, object> r = With(S(a), "game_param", changed);
			if (a.Presents.Count > 0)
				r["present"] = string.Join(",", a.Presents.Select(p => string.Join(",", p.Id, p.Type, p.Value, p.MessageIndex, p.Date, p.Life)));
			foreach (int idx in a.Presents.Select(p => p.MessageIndex).Distinct()) r["mes" + idx] = messages[idx];
			return Ok(r);
		}

		string Verify(Account a, Dictionary<string, string> q)
		{
			string productId, orderId;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(q.GetValueOrDefault("verify_data", "")))
				{
					JsonElement e;
					productId = doc.RootElement.TryGetProperty("productId", out e) ? e.GetString() : null;
					orderId = doc.RootElement.TryGetProperty("orderId", out e) ? e.GetString() : null;
				}
			}
			catch (Exception) { return Ng(1); }
			int item = Array.FindIndex(PaymentItems, i => i.Id == productId);
			int paid = purchases.FindIndex(p => p.ProductId == productId && (p.OrderId == null || p.OrderId == orderId));
			// Only a purchase registered through AddPurchase verifies.
			if (item < 0 || paid < 0) return Ng(1);
			purchases.RemoveAt(paid);
			a.Param["crystal_android"] += PaymentItems[item].Num;
			return Ok(With(With(S(a), "num_presents", a.Presents.Count), "game_param",
				new Dictionary<string, object> { { "crystal_android", a.Param["crystal_android"] } }));
		}

		string Command(Account a, Dictionary<string, string> q)
		{
			int cmd = Int(q, "command");
			Dictionary<string, int> p = a.Param;
			Dictionary<string, object> changed = new Dictionary<string, object>();
			if (cmd >= 1 && cmd <= 23)
			{
				string key; int row;
				Upgrade(cmd, out key, out row);
				int level = p[key], costType, cost;
				// The game's own price rule (BaseTuneUpManager.getExpense): the first level from
				// db_growth, later levels from db_growth_rate[level][row].
				costType = Cell("db_growth", row, level <= 0 ? 0 : 2);
				cost = level <= 0 ? Cell("db_growth", row, 1) : Cell("db_growth_rate", level, row);
				if (!Pay(a, costType, cost, changed)) return Ng(1);
				changed[key] = p[key] = level + 1;
			}
			else if (cmd >= 24 && cmd <= 55)
			{
				int w = cmd - 24;
				if (a.BuyWepon[w] != '0' || !Pay(a, Cell("db_arrow", w, 2), Cell("db_arrow", w, 3), changed)) return Ng(1);
				a.BuyWepon = a.BuyWepon.Substring(0, w) + "1" + a.BuyWepon.Substring(w + 1);
				changed["buy_wepon"] = a.BuyWepon;
			}
			else if (cmd >= 56 && cmd <= 64)
			{
				// equip_magic_<element> holds the range: GameSaveData.checkUseMagic reads level[slot][type].
				int k = cmd - 56;
				changed["equip_magic_" + (k % 3 + 1)] = p["equip_magic_" + (k % 3 + 1)] = k / 3;
			}
			else if (cmd >= 65 && cmd <= 96)
			{
				changed["equip_wepon"] = p["equip_wepon"] = cmd - 65;
			}
			else if (cmd == 97 || cmd == 98)
			{
				// The client has already applied the result locally; the server mirrors it and
				// sends nothing back to overwrite.
				if (cmd == 97) p["stage"] = Math.Min(p["stage"] + 1, Cell("db_define", 1, 0, int.MaxValue));
				p["level"] = Math.Min(p["level"] + Int(q, "is_level_up"), Cell("db_define", 0, 0, int.MaxValue));
				p["exp"] = Int(q, "exp");
				p["gold"] += Int(q, "add_gold");
				p["crystal_free"] += Int(q, "bonus_crystal");
				TakeCrystal(p, Int(q, "use_crystal"));
			}
			else if (cmd == 99)
			{
				// The client reports no prologue; its tutorial starts only after the prologue's end.
				p["tutorial_no"] = Int(q, "tutorial_no");
				p["prologue"] = 1;
			}
			else return Ng(1);
			return Ok(With(S(a), "game_param", changed));
		}

		static void Upgrade(int cmd, out string key, out int row)
		{
			// Command -> save key and db_growth row (GROWTH.cs); 8..16 are the magic buys, element
			// fire/ice/wind in turn, range short/middle/large every third.
			if (cmd >= 8 && cmd <= 16)
			{
				key = Elements[(cmd - 8) % 3] + "_" + Ranges[(cmd - 8) / 3] + "_level";
				row = 9 + (cmd - 8) / 3;
				return;
			}
			string[] keys = { null, "shot_power_level", "shot_speed_level", "shot_knockback_level", "shot_critical_level",
				"shot_multi_level", "exp_bonus_level", "magic_level", null, null, null, null, null, null, null, null, null,
				"all_atack_magic_level", "wall_level", "tower_level", "tower_blast_level", "tower_shotgun_level",
				"trap_power_level", "trap_slowly_level" };
			int[] rows = { 0, 2, 3, 4, 5, 6, 7, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 8, 0, 12, 13, 14, 15, 16 };
			key = keys[cmd];
			row = rows[cmd];
		}

		static bool Pay(Account a, int costType, int cost, Dictionary<string, object> changed)
		{
			Dictionary<string, int> p = a.Param;
			if (costType == 0)
			{
				if (p["gold"] < cost) return false;
				changed["gold"] = p["gold"] -= cost;
				return true;
			}
			if (costType != 1 || p["crystal_android"] + p["crystal_free"] < cost) return false;
			TakeCrystal(p, cost);
			changed["crystal_free"] = p["crystal_free"];
			changed["crystal_android"] = p["crystal_android"];
			return true;
		}

		static void TakeCrystal(Dictionary<string, int> p, int n)
		{
			// Paid crystals go first, then free ones (GameSaveData.addCrystal).
			int paid = Math.Min(Math.Max(p["crystal_android"], 0), n);
			p["crystal_android"] -= paid;
			p["crystal_free"] -= n - paid;
		}

		/// <summary>Cell of one of the game's tables (CDb format: short columns, short rows, byte
		/// type per column, then each row's numeric cells; rows wrap as in CDb); missing = dflt.</summary>
		int Cell(string table, int r, int c, int dflt = 0)
		{
			string file = Path.Combine(dataDir, "Databases", table + ".bytes");
			if (!File.Exists(file))
			{
				Log?.Invoke("no table " + file + ", using " + dflt);
				return dflt;
			}
			using (BinaryReader br = new BinaryReader(File.OpenRead(file)))
			{
				int cols = br.ReadInt16(), rows = br.ReadInt16();
				byte[] types = br.ReadBytes(cols);
				if (rows <= 0 || c < 0 || c >= cols || types[c] == 2) return dflt;
				int size = 0, at = 0;
				for (int i = 0; i < cols; i++)
				{
					int s = types[i] == 0 ? 2 : types[i] == 1 ? 1 : types[i] == 3 ? 4 : 0;
					if (i < c) at += s;
					size += s;
				}
				br.BaseStream.Seek(2 + 2 + cols + (long)(r % rows) * size + at, SeekOrigin.Begin);
				return types[c] == 0 ? br.ReadInt16() : types[c] == 1 ? br.ReadByte() : br.ReadInt32();
			}
		}
	}
}
