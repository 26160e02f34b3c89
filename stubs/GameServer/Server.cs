// Stand-in for the game's server (a remote service that the shipped game reached through BTLambdaAPI).
// A plain in-process server: it takes each request as JSON text and answers JSON text, from what it was
// sent and what it holds. Its state (players and names, mail, coupons, save codes, rebirth saves,
// purchases, the PvP league and its bot decks) is kept in gameserver.json in a folder of its own, one for every
// device (each device a persistentDataPath): FolderPath, else env GAME_SERVER_PATH, else ./server.
// No validation beyond what the answers need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class Server
	{
		const string CODE_CHARS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		const int MAX_TICKETS = 5;
		const int SEC_TICKET = 1800;
		// A league runs a week from LEAGUE_EPOCH on; its last hour it is closed.
		const long LEAGUE_EPOCH = 1704067200;
		const long LEAGUE_SEC = 7 * 86400;
		const long LEAGUE_BREAK = 3600;

		// Shop index -> store product, the cash items of the game's shop.
		static readonly Dictionary<int, string> Products = new Dictionary<int, string> {
			{ 2, "speed2for1day" }, { 5, "powerup10for1day" },
			{ 12, "diadouble110" }, { 13, "diadouble550" }, { 14, "diadouble1100" }, { 15, "diadouble2750" }, { 16, "diadouble5500" }, { 17, "diadouble11000" },
			{ 18, "dia110" }, { 19, "dia550" }, { 20, "dia1100" }, { 21, "dia2750" }, { 22, "dia5500" }, { 23, "dia11000" },
			{ 24, "speed2for1week" }, { 25, "packagelow" }, { 26, "packagemiddle" }, { 27, "packagehigh" }, { 28, "packagehuman" }, { 29, "packageorc" }
		};
		const string PRODUCT_PREFIX = "com.daltatia.infimercs.";

		readonly Random _random = new Random();

		public static string FolderPath;

		static string FilePath
		{
			get
			{
				string folder = FolderPath ?? Environment.GetEnvironmentVariable("GAME_SERVER_PATH");
				return Path.Combine(string.IsNullOrEmpty(folder) ? "server" : folder, "gameserver.json");
			}
		}

		public string Handle(string request)
		{
			JObject req = JObject.Parse(request);
			JObject state = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : NewState();
			JObject answer = Answer((string)req["cmd"], req, state, new DateTimeOffset(UnbiasedTime.Instance.Now()).ToUnixTimeSeconds());
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, state.ToString(Formatting.None));
			return answer.ToString(Formatting.None);
		}

		static JObject NewState()
		{
			return new JObject {
				["repair"] = false,
				["repairMsg"] = "The server is under maintenance. Please try again later.",
				["minVersion"] = "0",
				["nextUid"] = 10000001,
				["nextId"] = 1,
				["coupons"] = new JObject {
					["WELCOME1"] = new JObject { ["token"] = (int)TOKEN.DIAMOND, ["value"] = 100 },
					["SOULGIFT"] = new JObject { ["token"] = (int)TOKEN.MEDAL, ["value"] = 500 }
				},
				["players"] = new JObject(),
				["codes"] = new JObject(),
				["purchases"] = new JArray(),
				["bots"] = new JArray {
					Bot("bot1", "GoblinKing", 30, "[0:2,1:2,2:1,3:1]", "[0:1]", "[0:0]"),
					Bot("bot2", "AshWarden", 160, "[14:5,17:3,20:4,28:2,7:6]", "[5:2,10:1]", "[1:1,3:0]"),
					Bot("bot3", "FrostQueen", 340, "[42:8,45:6,30:10,33:7,36:5]", "[15:3,11:2]", "[2:2,4:1,6:0]")
				}
			};
		}

		static JObject Bot(string uid, string name, int rating, string minions, string relics, string magics)
		{
			return new JObject { ["uid"] = uid, ["name"] = name, ["rating"] = rating, ["win"] = rating / 20, ["lose"] = 2,
				["deck"] = new JObject { ["minions"] = minions, ["relics"] = relics, ["magics"] = magics } };
		}

		static JObject Error(int code)
		{
			return new JObject { ["errorCode"] = code };
		}

		JObject Answer(string cmd, JObject req, JObject state, long now)
		{
			string uid = (string)req["uid"];
			JObject player = Player(state, uid);
			switch (cmd) {
			case "start_first":
				if ((bool)state["repair"])
					return new JObject { ["errorCode"] = 1, ["errorMsg"] = state["repairMsg"] };
				return new JObject { ["serverTime"] = now };
			case "start_start": {
				JObject pvp = Pvp(state, player, now);
				return new JObject { ["serverTime"] = now, ["repair"] = state["repair"], ["update"] = IsOlder((string)req["ver"], (string)state["minVersion"]),
					["ground"] = Ground(pvp), ["rating"] = pvp["rating"], ["mailNum"] = ((JArray)player["mails"]).Count };
			}
			case "regist": {
				string name = (string)req["name"];
				if (name.Length < 2 || name.Length > 10)
					return new JObject { ["code"] = 103 };
				bool taken = state["bots"].Any(b => string.Equals((string)b["name"], name, StringComparison.OrdinalIgnoreCase))
					|| ((JObject)state["players"]).Properties().Any(p => p.Name != uid && string.Equals((string)p.Value["name"], name, StringComparison.OrdinalIgnoreCase));
				if (taken)
					return new JObject { ["code"] = 104 };
				if (player["name"] == null || player["name"].Type == JTokenType.Null) {
					uid = NextId(state, "nextUid").ToString();
					player = Player(state, uid);
					AddMail(state, player, now, 0, 0, "Welcome!", "Thank you for playing. Here is a gift to start with.", (int)TOKEN.DIAMOND, 100, (int)TOKEN.MEDAL, 1000);
				}
				player["name"] = name;
				return new JObject { ["code"] = 1, ["uid"] = uid };
			}
			case "rebirth": {
				string code = NewCode(state, req, uid, true);
				player["rebirth"] = new JObject { ["floor"] = req["floor"], ["reward"] = req["reward"], ["double"] = req["double"], ["point"] = req["point"],
					["maxReinforce"] = req["maxReinforce"], ["maxLev"] = req["maxLev"], ["code"] = code, ["time"] = now };
				return new JObject { ["reward"] = req["reward"], ["code"] = code };
			}
			case "get_mail":
				Pvp(state, player, now);
				return new JObject { ["mails"] = player["mails"] };
			case "take_mail": {
				JToken mail = player["mails"].FirstOrDefault(m => (string)m["id"] == (string)req["mailId"]);
				if (mail == null)
					return Error(1);
				mail.Remove();
				return new JObject { ["mailId"] = req["mailId"] };
			}
			case "coupon": {
				string code = (string)req["code"];
				JToken coupon = state["coupons"][code];
				if (coupon == null)
					return Error(0);
				JArray used = (JArray)player["coupons"];
				if (used.Any(c => (string)c == code))
					return Error(2);
				used.Add(code);
				return (JObject)coupon.DeepClone();
			}
			case "save":
				if (string.IsNullOrEmpty((string)req["data"]))
					return Error(1);
				return new JObject { ["code"] = NewCode(state, req, uid, false) };
			case "load":
			case "load_rebirth": {
				JToken entry = state["codes"][(string)req["code"]];
				bool isRebirthLoad = cmd == "load_rebirth";
				if (entry == null || (isRebirthLoad && !(bool)entry["rebirth"]))
					return Error(1);
				if ((bool)entry["used"])
					return Error(2);
				// A rebirth code given to the plain load turns the popup to its rebirth form.
				if ((bool)entry["rebirth"] && !isRebirthLoad)
					return new JObject { ["abcde123"] = 1 };
				if (isRebirthLoad) {
					entry["used"] = true;
					return new JObject { ["is_rebirth_code"] = 1, ["data"] = entry["data"], ["ver"] = entry["ver"] };
				}
				return new JObject { ["code"] = req["code"], ["data"] = entry["data"], ["ver"] = entry["ver"] };
			}
			case "load_used": {
				JToken entry = state["codes"][(string)req["code"]];
				if (entry != null)
					entry["used"] = true;
				return new JObject();
			}
			case "shop_payload": {
				string product;
				if (!Products.TryGetValue((int)req["shopIndex"], out product))
					return Error(1);
				string payload = "P" + NextId(state, "nextId");
				((JArray)state["purchases"]).Add(new JObject { ["uid"] = uid, ["payload"] = payload, ["shopIndex"] = req["shopIndex"], ["time"] = now });
				return new JObject { ["payload"] = payload, ["productId"] = PRODUCT_PREFIX + product };
			}
			case "shop_log": {
				string product = ((string)req["productId"] ?? string.Empty).Replace(PRODUCT_PREFIX, string.Empty);
				if (!Products.ContainsValue(product))
					return Error(1);
				((JArray)state["purchases"]).Add(new JObject { ["uid"] = uid, ["payload"] = req["payload"], ["productId"] = req["productId"],
					["purchaseTime"] = req["purchaseTime"], ["restore"] = req["restore"], ["time"] = now });
				return new JObject { ["shopIndex"] = Products.First(p => p.Value == product).Key };
			}
			}
			return AnswerPvp(cmd, req, state, player, uid, now);
		}

		JObject AnswerPvp(string cmd, JObject req, JObject state, JObject player, string uid, long now)
		{
			JObject pvp = Pvp(state, player, now);
			int secClose = SecClose(now);
			switch (cmd) {
			case "pvp_enter":
				player["name"] = req["name"];
				pvp["deck"] = new JObject { ["minions"] = req["minions"], ["relics"] = req["relics"], ["magics"] = req["magics"] };
				if ((int)req["abusing"] != 0) {
					player["abusing"] = new JObject { ["flag"] = req["abusing"], ["log"] = req["abusingLog"], ["time"] = now };
					return new JObject { ["abusing"] = 1 };
				}
				if (secClose <= 0)
					return new JObject { ["close"] = 1 };
				return new JObject { ["ground"] = Ground(pvp), ["rating"] = pvp["rating"], ["tickets"] = pvp["tickets"], ["remainTime"] = RemainTime(pvp, now),
					["secClose"] = secClose, ["win"] = pvp["win"], ["lose"] = pvp["lose"], ["lver"] = pvp["lver"] };
			case "pvp_match": {
				// Another player's stored deck or a bot deck, one of the two nearest in rating.
				int rating = (int)pvp["rating"];
				string lastEnemy = pvp["match"] != null && pvp["match"].Type != JTokenType.Null ? (string)pvp["match"]["uid"] : null;
				List<JObject> enemies = ((JObject)state["players"]).Properties()
					.Where(p => p.Name != uid && p.Value["pvp"] != null && p.Value["pvp"]["deck"] != null)
					.Select(p => new JObject { ["uid"] = p.Name, ["name"] = p.Value["name"], ["rating"] = p.Value["pvp"]["rating"], ["win"] = p.Value["pvp"]["win"],
						["lose"] = p.Value["pvp"]["lose"], ["lver"] = p.Value["pvp"]["lver"], ["deck"] = p.Value["pvp"]["deck"] })
					.Concat(state["bots"].Select(b => { JObject e = (JObject)b.DeepClone(); e["lver"] = pvp["lver"]; return e; }))
					.ToList();
				if ((bool)req["force"] && enemies.Count > 1)
					enemies.RemoveAll(e => (string)e["uid"] == lastEnemy);
				enemies = enemies.OrderBy(e => Math.Abs((int)e["rating"] - rating)).Take(2).ToList();
				JObject enemy = enemies[_random.Next(enemies.Count)];
				int diff = ((int)enemy["rating"] - rating) / 10;
				JObject match = new JObject { ["uid"] = enemy["uid"], ["name"] = enemy["name"], ["rating"] = enemy["rating"],
					["ground"] = Ground((int)enemy["rating"], (int)enemy["win"] + (int)enemy["lose"]),
					["winRating"] = Math.Max(5, Math.Min(40, 20 + diff)), ["loseRating"] = Math.Max(5, Math.Min(40, 20 - diff)) };
				pvp["match"] = match;
				return new JObject { ["uid"] = match["uid"], ["name"] = match["name"], ["ground"] = match["ground"], ["rating"] = match["rating"],
					["winRating"] = match["winRating"], ["loseRating"] = match["loseRating"],
					["minions"] = enemy["deck"]["minions"], ["relics"] = enemy["deck"]["relics"], ["magics"] = enemy["deck"]["magics"], ["secClose"] = secClose,
					["enemyWin"] = enemy["win"], ["enemyLose"] = enemy["lose"], ["enemyLver"] = enemy["lver"], ["win"] = pvp["win"], ["lose"] = pvp["lose"] };
			}
			case "pvp_start":
				if (secClose <= 0 || pvp["match"] == null || pvp["match"].Type == JTokenType.Null)
					return Error(1);
				if ((int)pvp["tickets"] <= 0)
					return Error(2);
				if ((int)pvp["tickets"] == MAX_TICKETS)
					pvp["ticketTime"] = now + SEC_TICKET;
				pvp["tickets"] = (int)pvp["tickets"] - 1;
				return new JObject { ["tickets"] = pvp["tickets"], ["remainTime"] = RemainTime(pvp, now), ["secClose"] = secClose };
			case "pvp_end": {
				JToken match = pvp["match"];
				if (match == null || match.Type == JTokenType.Null)
					match = new JObject { ["uid"] = req["enemyUid"], ["name"] = req["enemyName"], ["ground"] = req["enemyGround"], ["rating"] = req["enemyRating"],
						["winRating"] = 20, ["loseRating"] = 20 };
				bool victory = (bool)req["victory"];
				if (victory) {
					pvp["rating"] = (int)pvp["rating"] + (int)match["winRating"];
					pvp["win"] = (int)pvp["win"] + 1;
				}
				else {
					pvp["rating"] = Math.Max(0, (int)pvp["rating"] - (int)match["loseRating"]);
					pvp["lose"] = (int)pvp["lose"] + 1;
				}
				pvp["match"] = null;
				AddRecord(state, pvp, now, match, true, victory);
				JToken enemy = state["players"][(string)match["uid"]];
				if (enemy != null && enemy["pvp"] != null) {
					JObject me = new JObject { ["uid"] = uid, ["name"] = player["name"], ["ground"] = Ground(pvp), ["rating"] = pvp["rating"] };
					AddRecord(state, (JObject)enemy["pvp"], now, me, false, !victory);
				}
				return new JObject { ["victory"] = victory, ["ground"] = Ground(pvp), ["rating"] = pvp["rating"], ["winRating"] = match["winRating"] };
			}
			case "pvp_records":
				return new JObject { ["records"] = new JArray(pvp["records"].Select(r => new JObject { ["id"] = r["id"], ["enemyId"] = r["enemyId"],
					["enemyName"] = r["enemyName"], ["enemyGround"] = r["enemyGround"], ["enemyRating"] = r["enemyRating"], ["attack"] = r["attack"],
					["victory"] = r["victory"], ["canMatch"] = false, ["diffTime"] = now - (long)r["time"], ["revenged"] = false, ["revengeVictory"] = false })) };
			case "pvp_ranking": {
				int ground = Ground(pvp);
				IEnumerable<JToken> ranked = ((JObject)state["players"]).Properties()
					.Where(p => p.Value["pvp"] != null && (int)p.Value["pvp"]["lver"] == (int)pvp["lver"] && (int)p.Value["pvp"]["win"] + (int)p.Value["pvp"]["lose"] > 0)
					.Select(p => (JToken)new JObject { ["uid"] = p.Name, ["name"] = p.Value["name"], ["rating"] = p.Value["pvp"]["rating"],
						["win"] = p.Value["pvp"]["win"], ["lose"] = p.Value["pvp"]["lose"] })
					.Concat(state["bots"].Select(b => (JToken)new JObject { ["uid"] = b["uid"], ["name"] = b["name"], ["rating"] = b["rating"], ["win"] = b["win"], ["lose"] = b["lose"] }));
				return new JObject { ["ground"] = ground, ["min"] = ground > 0 ? (ground - 1) * 100 : 0, ["max"] = ground > 0 ? ground * 100 - 1 : 0,
					["rewardDia"] = RewardDia(ground), ["rewardHonor"] = RewardHonor(ground),
					["rankings"] = new JArray(ranked.OrderByDescending(r => (int)r["rating"]).Take(100)) };
			}
			case "pvp_full_ticket":
				pvp["tickets"] = MAX_TICKETS;
				pvp["ticketTime"] = 0;
				return new JObject { ["ticket"] = MAX_TICKETS };
			}
			return Error(1);
		}

		static JObject Player(JObject state, string uid)
		{
			JObject players = (JObject)state["players"];
			if (players[uid] == null)
				players[uid] = new JObject { ["name"] = null, ["mails"] = new JArray(), ["coupons"] = new JArray() };
			return (JObject)players[uid];
		}

		/// <summary>
		/// The player's league entry, moved to the current league (a reward mail for the one that
		/// ended) and with the tickets refilled that came due.
		/// </summary>
		static JObject Pvp(JObject state, JObject player, long now)
		{
			int lver = (int)((now - LEAGUE_EPOCH) / LEAGUE_SEC) + 1;
			if (player["pvp"] == null)
				player["pvp"] = new JObject { ["rating"] = 0, ["win"] = 0, ["lose"] = 0, ["lver"] = lver, ["tickets"] = MAX_TICKETS, ["ticketTime"] = 0, ["records"] = new JArray() };
			JObject pvp = (JObject)player["pvp"];
			if ((int)pvp["lver"] != lver) {
				int ground = Ground(pvp);
				if (ground > 0)
					AddMail(state, player, now, 1, (int)pvp["lver"], string.Empty, string.Empty, (int)TOKEN.DIAMOND, RewardDia(ground), (int)TOKEN.HONOR, RewardHonor(ground));
				pvp["lver"] = lver;
				pvp["win"] = 0;
				pvp["lose"] = 0;
			}
			while ((int)pvp["tickets"] < MAX_TICKETS && now >= (long)pvp["ticketTime"]) {
				pvp["tickets"] = (int)pvp["tickets"] + 1;
				pvp["ticketTime"] = (int)pvp["tickets"] < MAX_TICKETS ? (long)pvp["ticketTime"] + SEC_TICKET : 0;
			}
			return pvp;
		}

		static int SecClose(long now)
		{
			return (int)(LEAGUE_SEC - LEAGUE_BREAK - (now - LEAGUE_EPOCH) % LEAGUE_SEC);
		}

		static long RemainTime(JObject pvp, long now)
		{
			return (int)pvp["tickets"] < MAX_TICKETS ? (long)pvp["ticketTime"] - now : 0;
		}

		// Ground 0 until a fight of this league, then one ground per 100 rating, 1 to 18.
		static int Ground(JObject pvp)
		{
			return Ground((int)pvp["rating"], (int)pvp["win"] + (int)pvp["lose"]);
		}

		static int Ground(int rating, int fights)
		{
			return fights > 0 ? 1 + Math.Min(17, rating / 100) : 0;
		}

		static int RewardDia(int ground) { return 50 * ground; }

		static int RewardHonor(int ground) { return 100 * ground; }

		static void AddRecord(JObject state, JObject pvp, long now, JToken enemy, bool attack, bool victory)
		{
			JArray records = (JArray)pvp["records"];
			records.Insert(0, new JObject { ["id"] = "R" + NextId(state, "nextId"), ["enemyId"] = enemy["uid"], ["enemyName"] = enemy["name"],
				["enemyGround"] = enemy["ground"], ["enemyRating"] = enemy["rating"], ["attack"] = attack, ["victory"] = victory, ["time"] = now });
			while (records.Count > 30)
				records.RemoveAt(records.Count - 1);
		}

		static void AddMail(JObject state, JObject player, long now, int type, int lver, string title, string desc, int token0, int value0, int token1, int value1)
		{
			((JArray)player["mails"]).Add(new JObject { ["id"] = "M" + NextId(state, "nextId"), ["type"] = type, ["lver"] = lver, ["title"] = title, ["desc"] = desc,
				["token0"] = token0, ["value0"] = value0, ["token1"] = token1, ["value1"] = value1, ["ctime"] = now });
		}

		string NewCode(JObject state, JObject req, string uid, bool isRebirth)
		{
			string code;
			do {
				code = new string(Enumerable.Range(0, 8).Select(i => CODE_CHARS[_random.Next(CODE_CHARS.Length)]).ToArray());
			} while (state["codes"][code] != null);
			state["codes"][code] = new JObject { ["uid"] = uid, ["data"] = req["data"], ["ver"] = req["ver"], ["rebirth"] = isRebirth, ["used"] = false };
			return code;
		}

		static long NextId(JObject state, string key)
		{
			long id = (long)state[key];
			state[key] = id + 1;
			return id;
		}

		static bool IsOlder(string version, string minVersion)
		{
			int[] a = (version ?? string.Empty).Split('.').Select(s => { int n; int.TryParse(s, out n); return n; }).ToArray();
			int[] b = (minVersion ?? string.Empty).Split('.').Select(s => { int n; int.TryParse(s, out n); return n; }).ToArray();
			for (int i = 0; i < Math.Max(a.Length, b.Length); i++) {
				int x = i < a.Length ? a[i] : 0, y = i < b.Length ? b[i] : 0;
				if (x != y)
					return x < y;
			}
			return false;
		}
	}
}
