// Stands in for the game server behind the zenmetor.Telbeto SDK: one in-process server kept in memory
// (players with credentials, attributes, currencies and mail; groups with members, attributes and
// invites; leaderboards; matchmaking pools; purchase receipts). Telbeto.Instance and the custom
// game-server handlers read and change it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace zenmetor.Telbeto
{
	internal sealed class ServerPlayer
	{
		public string Id, NickName, Email, Password, DeviceId;
		public readonly Dictionary<string, object> Attributes = new Dictionary<string, object>();
		/// <summary>Balances by MTX_CurrencyType id; every player holds both currencies.</summary>
		public readonly SortedDictionary<int, int> Currencies = new SortedDictionary<int, int> { { MTX_CurrencyType.HARD, 0 }, { MTX_CurrencyType.SOFT, 0 } };
		public readonly List<MailMessage> Mail = new List<MailMessage>();
		public readonly List<string> Pushes = new List<string>();
		public List<string> PushTags;
		public bool PushEnabled;

		public PlayerInfo Info { get { return new PlayerInfo { playerId = Id, nickName = NickName }; } }
	}

	internal sealed class ServerGroup
	{
		public string Name, Type, OwnerId;
		/// <summary>For a league: the league type, bucket and cheater flag it was opened for.</summary>
		public string Pool;
		public bool Joinable;
		public CreateGroupRequest.OwnerAbandonBehaviour Abandon;
		public readonly List<string> Members = new List<string>();
		public readonly Dictionary<string, object> Attributes = new Dictionary<string, object>();
		public DateTime LastUpdated;
	}

	internal sealed class ServerInvite
	{
		public long Id;
		public string GroupName, FromId, ToId;
		public DateTime? Expires;
	}

	internal sealed class TelbetoServer
	{
		public static readonly TelbetoServer Shared = new TelbetoServer();

		public readonly Dictionary<string, ServerPlayer> Players = new Dictionary<string, ServerPlayer>();
		/// <summary>Groups by name; a group's id is its name.</summary>
		public readonly Dictionary<string, ServerGroup> Groups = new Dictionary<string, ServerGroup>();
		public readonly List<ServerInvite> Invites = new List<ServerInvite>();
		/// <summary>Leaderboard name -> entries (owner id, value) in the order they were first written.</summary>
		public readonly Dictionary<string, List<KeyValuePair<string, long>>> Leaderboards = new Dictionary<string, List<KeyValuePair<string, long>>>();
		public readonly Dictionary<string, List<MatchmakingScore>> Matchmaking = new Dictionary<string, List<MatchmakingScore>>();
		public readonly HashSet<string> ValidatedReceipts = new HashSet<string>();
		public readonly HashSet<string> ConsumedReceipts = new HashSet<string>();
		/// <summary>The older baseball game's records by login id: cents spent and division rank there. None are held.</summary>
		public readonly Dictionary<string, (int Cents, int DivisionRank)> OldGameRecords = new Dictionary<string, (int Cents, int DivisionRank)>();
		long nextPlayerId = 100000, nextId;

		public long NextId() { return ++nextId; }

		public ServerPlayer Player(string id)
		{
			ServerPlayer p;
			return id != null && Players.TryGetValue(id, out p) ? p : null;
		}

		public ServerPlayer ByEmail(string email)
		{
			return email == null ? null : Players.Values.FirstOrDefault(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase));
		}

		public ServerPlayer ByNickName(string name)
		{
			return name == null ? null : Players.Values.FirstOrDefault(p => string.Equals(p.NickName, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The player this device logs in as; a device seen for the first time gets a new guest player.</summary>
		public ServerPlayer DevicePlayer(string deviceId)
		{
			ServerPlayer p = Players.Values.FirstOrDefault(x => x.DeviceId == deviceId);
			if (p == null)
			{
				p = new ServerPlayer { Id = (++nextPlayerId).ToString(), DeviceId = deviceId };
				p.NickName = UniqueNickName("Player" + p.Id);
				Players.Add(p.Id, p);
			}
			return p;
		}

		public string UniqueNickName(string name)
		{
			string candidate = name;
			for (int i = 2; ByNickName(candidate) != null; i++) candidate = name + i;
			return candidate;
		}

		public ServerGroup Group(string name, string type)
		{
			ServerGroup g;
			return name != null && Groups.TryGetValue(name, out g) && (type == null || g.Type == type) ? g : null;
		}

		/// <summary>Removes a member; the group goes when it is empty or when its owner leaves a DELETE_GROUP group.</summary>
		public void Leave(ServerGroup g, string playerId)
		{
			g.Members.Remove(playerId);
			if (g.Members.Count == 0 || (playerId == g.OwnerId && g.Abandon == CreateGroupRequest.OwnerAbandonBehaviour.DELETE_GROUP))
			{
				Groups.Remove(g.Name);
				Invites.RemoveAll(i => i.GroupName == g.Name);
			}
		}

		public void AddToLeaderboard(string board, string ownerId, long delta)
		{
			List<KeyValuePair<string, long>> entries;
			if (!Leaderboards.TryGetValue(board, out entries)) Leaderboards[board] = entries = new List<KeyValuePair<string, long>>();
			int i = entries.FindIndex(e => e.Key == ownerId);
			if (i < 0) entries.Add(new KeyValuePair<string, long>(ownerId, delta));
			else entries[i] = new KeyValuePair<string, long>(ownerId, entries[i].Value + delta);
		}

		/// <summary>The board's entries by value, highest first (rank 1); equal values keep the order they were first written.</summary>
		public List<RankedLeaderboardEntry> Ranked(string board)
		{
			List<KeyValuePair<string, long>> entries;
			if (!Leaderboards.TryGetValue(board, out entries)) return new List<RankedLeaderboardEntry>();
			ServerPlayer owner;
			return entries.OrderByDescending(e => e.Value).Select((e, i) => new RankedLeaderboardEntry
			{
				ownerId = e.Key,
				entryValueRank = i + 1,
				value = e.Value,
				extraInfo = (owner = Player(e.Key)) != null ? owner.NickName : null
			}).ToList();
		}

		public void Push(string playerId, string message)
		{
			ServerPlayer p = Player(playerId);
			if (p != null) p.Pushes.Add(message);
		}

		/// <summary>A stored or returned value as the wire would carry it: byte arrays copied, whole numbers as long.</summary>
		public static object Copy(object value)
		{
			byte[] bytes = value as byte[];
			if (bytes != null) return bytes.Clone();
			if (value is int || value is short || value is sbyte || value is byte || value is ushort || value is uint) return Convert.ToInt64(value);
			return value;
		}

		/// <summary>Writes one attribute; a null value deletes it.</summary>
		public static void Store(Dictionary<string, object> attributes, string name, object value)
		{
			if (value == null) attributes.Remove(name);
			else attributes[name] = Copy(value);
		}
	}
}
