// Stands in for the game's custom game-server code ("baseball.handlers.*") that the zenmetor.Telbeto
// server runs for CustomGameServerMessage: it reads the JSON request of src/*Request.cs with LitJson,
// answers from the in-process server's state, and returns the JSON that src/*Response.cs read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;
using zenmetor.Telbeto.Commons.Cml;

namespace zenmetor.Telbeto
{
	internal static class CustomGameServer
	{
		/// <summary>The game's leaderboard types and scopes in the order of its ELeaderboardType / ELeaderboardScope.</summary>
		static readonly string[] BoardTypes = { "Runs", "Hits", "Wins" };
		static readonly string[] BoardScopes = { "Daily", "Weekly", "AllTime" };
		const string LeagueType = "League";

		/// <summary>Runs the request's handler; a refused request fails response and answers an empty object.</summary>
		public static string Handle(TelbetoServer server, ServerPlayer me, string json, CustomGameServerMessageResponse response)
		{
			JsonData request;
			try { request = JsonMapper.ToObject(json); }
			catch (Exception e) { response.Fail("BAD_REQUEST", e.Message); return "{}"; }
			var answer = new JsonData();
			answer.SetJsonType(JsonType.Object);
			string handler = Str(request, "requestHandler") ?? string.Empty;
			switch (handler.Replace("baseball.handlers.", string.Empty))
			{
			case "CurrencyRequestHandler":
				{
					int type = Int(request, "CurrencyType");
					int delta = Int(request, "Delta");
					int balance;
					if (!me.Currencies.TryGetValue(type, out balance)) response.Fail("INVALID_CURRENCY", "Unknown currency " + type);
					else if (balance + delta < 0) response.Fail("INSUFFICIENT_FUNDS", "Balance " + balance + " cannot pay " + (-delta));
					else
					{
						me.Currencies[type] = balance + delta;
						answer["CurrencyType"] = type;
						answer["Amount"] = balance + delta;
					}
					break;
				}
			case "GetLeaderboardHandler":
				{
					string type = Pick(request, "LeaderboardType", BoardTypes), scope = Pick(request, "LeaderboardScope", BoardScopes);
					if (type == null || scope == null) response.Fail("BAD_REQUEST", "Unknown leaderboard");
					else answer["LeaderboardData"] = Leaderboard(server, me, BoardName(type, scope, Int(request, "LeaderboardRecency") == 1 || Str(request, "LeaderboardRecency") == "Previous"));
					break;
				}
			case "UpdateLeaderboardEntriesHandler":
				foreach (string type in BoardTypes)
				{
					int delta = Int(request, type);
					if (delta <= 0) continue;
					foreach (string scope in BoardScopes) server.AddToLeaderboard(BoardName(type, scope, false), me.Id, delta);
				}
				break;
			case "GetEventLeaderboardHandler":
				answer["LeaderboardData"] = Leaderboard(server, me, "EVENT_" + Str(request, "EventId"));
				break;
			case "UpdateEventLeaderboardEntriesHandler":
				if (string.IsNullOrEmpty(Str(request, "EventId"))) response.Fail("BAD_REQUEST", "No event id");
				else
				{
					// The game sends the event score it has reached (SetEventLeaderboardEntry), so the entry is set to it.
					string board = "EVENT_" + Str(request, "EventId");
					RankedLeaderboardEntry mine = server.Ranked(board).FirstOrDefault(e => e.ownerId == me.Id);
					server.AddToLeaderboard(board, me.Id, Int(request, "Points") - (mine != null ? mine.value : 0));
				}
				break;
			case "JoinLeagueHandler":
				JoinLeague(server, me, request);
				break;
			case "RemoveFromLeagueHandler":
				{
					ServerGroup league = server.Group(Str(request, "LeagueId"), LeagueType);
					if (league == null || !league.Members.Contains(me.Id)) response.Fail("NOT_FOUND", "Not in league " + Str(request, "LeagueId"));
					else
					{
						league.Attributes.Remove("LeagueUserData_" + me.Id);
						server.Leave(league, me.Id);
					}
					break;
				}
			case "UpdateLeagueUserDataHandler":
				{
					ServerGroup league = server.Group(Str(request, "LeagueId"), LeagueType);
					if (league == null || !league.Members.Contains(me.Id)) response.Fail("NOT_FOUND", "Not in league " + Str(request, "LeagueId"));
					else
					{
						league.Attributes["LeagueUserData_" + me.Id] = Str(request, "LeagueUserDataXML");
						league.LastUpdated = DateTime.UtcNow;
					}
					break;
				}
			case "SendTurnPushNotificationHandler":
				if (server.Player(Str(request, "recepientId")) == null) response.Fail("NOT_FOUND", "No player " + Str(request, "recepientId"));
				else
				{
					server.Push(Str(request, "recepientId"), Str(request, "message"));
					answer["status"] = true;
				}
				break;
			case "GetWelcomePackAttributesHandler":
				{
					// The login's record of the older game when the server holds one; none held, nothing answered.
					(int Cents, int DivisionRank) old;
					if (server.OldGameRecords.TryGetValue(Str(request, "LoginId") ?? string.Empty, out old))
					{
						answer["iAmountSpentInOldBaseballGameInCents"] = old.Cents;
						answer["iDivisionRankInOldBaseballGame"] = old.DivisionRank;
					}
					break;
				}
			case "TestHandler":
				answer["data"] = Str(request, "test");
				break;
			default:
				response.Fail("UNKNOWN_HANDLER", "No handler " + handler);
				break;
			}
			return answer.ToJson();
		}

		/// <summary>Joins the first league of this type and bucket that has not started and has room, or opens a new one (owned by
		/// the server, so it lasts until its last member leaves);
		/// a league starts, with its expiry set, when its last place is taken.</summary>
		static void JoinLeague(TelbetoServer server, ServerPlayer me, JsonData request)
		{
			string typeId = Str(request, "LeagueTypeId"), pool = typeId + "/" + Str(request, "UserBucket") + "/" + Int(request, "Cheater");
			int size = Math.Max(1, Int(request, "TotalUsers"));
			ServerGroup league = server.Groups.Values.FirstOrDefault(g => g.Type == LeagueType && g.Pool == pool
				&& !g.Attributes.ContainsKey("LeagueStarted") && g.Members.Count < size);
			if (league == null)
			{
				league = new ServerGroup { Name = "LEAGUE-" + server.NextId(), Type = LeagueType, Pool = pool, Joinable = true };
				league.Attributes["LeagueTypeId"] = typeId;
				server.Groups.Add(league.Name, league);
			}
			if (!league.Members.Contains(me.Id)) league.Members.Add(me.Id);
			league.Attributes["LeagueUserData_" + me.Id] = Str(request, "LeagueUserDataXML");
			if (league.Members.Count >= size)
			{
				DateTime expires = DateTime.UtcNow.AddDays(Int(request, "TimeLimitInDays")).AddHours(Int(request, "TimeLimitInHours"));
				league.Attributes["LeagueStarted"] = "true";
				league.Attributes["ExpirationDateTime"] = expires.ToString("MM/dd/yyyy H:mm:ss", CultureInfo.InvariantCulture);
			}
			league.LastUpdated = DateTime.UtcNow;
		}

		/// <summary>Board names as the game's BaseLeaderboardAction builds them, so both write the same boards.</summary>
		static string BoardName(string type, string scope, bool previous)
		{
			if (scope == "AllTime") return type + "_GLOBAL_ALLTIME";
			DateTime day = DateTime.UtcNow.AddDays(previous ? (scope == "Daily" ? -1 : -7) : 0);
			if (scope == "Weekly")
				while (day.DayOfWeek != CultureInfo.GetCultureInfo("en-US").DateTimeFormat.FirstDayOfWeek) day = day.AddDays(-1);
			return type + "_" + scope.ToUpper() + "_" + day.ToString("M/d/yyyy");
		}

		/// <summary>The LeaderboardData the game reads: the player's own entry, ranks 1 to 3, and ten ranks from two above the player (from rank 4 without an entry).</summary>
		static JsonData Leaderboard(TelbetoServer server, ServerPlayer me, string board)
		{
			List<RankedLeaderboardEntry> ranked = server.Ranked(board);
			RankedLeaderboardEntry mine = ranked.FirstOrDefault(e => e.ownerId == me.Id);
			long from = mine != null ? Math.Max(1, mine.entryValueRank - 2) : 4;
			var data = new JsonData();
			data["leaderboardName"] = board;
			data["totalEntries"] = ranked.Count;
			data["me"] = mine != null ? Entry(mine) : null;
			data["top"] = List(ranked.Where(e => e.entryValueRank <= 3));
			data["entries"] = List(ranked.Where(e => e.entryValueRank >= from && e.entryValueRank < from + 10));
			return data;
		}

		static JsonData List(IEnumerable<RankedLeaderboardEntry> entries)
		{
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (RankedLeaderboardEntry e in entries) list.Add(Entry(e));
			return list;
		}

		static JsonData Entry(RankedLeaderboardEntry e)
		{
			var entry = new JsonData();
			entry["playerId"] = e.ownerId;
			entry["rank"] = (int)e.entryValueRank;
			entry["value"] = (int)e.value;
			entry["nickName"] = e.extraInfo;
			return entry;
		}

		static string Str(JsonData request, string key)
		{
			if (!request.ContainsKey(key) || request[key] == null) return null;
			return request[key].IsString ? (string)request[key] : request[key].ToString();
		}

		static int Int(JsonData request, string key)
		{
			if (!request.ContainsKey(key) || request[key] == null) return 0;
			JsonData v = request[key];
			if (v.IsInt) return (int)v;
			if (v.IsLong) return (int)(long)v;
			if (v.IsDouble) return (int)(double)v;
			if (v.IsBoolean) return (bool)v ? 1 : 0;
			int parsed;
			return int.TryParse(v.ToString(), out parsed) ? parsed : 0;
		}

		/// <summary>An enum field sent by number or by name.</summary>
		static string Pick(JsonData request, string key, string[] names)
		{
			string name = Str(request, key);
			int i;
			if (int.TryParse(name, out i)) return i >= 0 && i < names.Length ? names[i] : null;
			return names.Contains(name) ? name : null;
		}
	}
}
