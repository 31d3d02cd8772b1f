// Stands in for the game server's client SDK, zenmetor.Telbeto.Telbeto.Instance. There is no network:
// each request is answered by the in-process TelbetoServer, and its callback runs on the next Think(),
// as a network reply would. A device login gets its own guest player; email credentials are kept;
// a social (Facebook) login never logs in; purchase receipts are "not paid" unless a test sets
// AcceptPurchaseReceipts.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace zenmetor.Telbeto
{
	public sealed class Telbeto
	{
		public static readonly Telbeto Instance = new Telbeto();

		/// <summary>Off by default, so ValidateInAppPurchase answers "not paid"; only a test's own call sets it.</summary>
		public static bool AcceptPurchaseReceipts;

		readonly TelbetoServer server = TelbetoServer.Shared;
		/// <summary>This process plays the part of one device.</summary>
		readonly string deviceId = Guid.NewGuid().ToString("N");
		Queue<Action> replies = new Queue<Action>();
		readonly List<Action<MailMessageNotification>> mailCallbacks = new List<Action<MailMessageNotification>>();
		bool initialized;
		ServerPlayer me;
		/// <summary>The email of the last email login, which Login() resumes until Logout().</summary>
		string sessionEmail;

		Telbeto() { }

		public LoginType loginType { get; private set; }
		public ErrorType loginError { get; private set; }
		/// <summary>The credential of the current login: the device id or the email address.</summary>
		public string loginId { get; private set; }
		public PlayerInfo playerInfo { get { return me != null ? me.Info : new PlayerInfo(); } }
		public string emailAddress { get { return me != null ? me.Email : null; } }

		public void InitTelbeto(string gameId, FacebookWrapper facebook, Action<string, LogLevel, int> onLog,
			Action<DisconnectReason, string> onDisconnected, Action<Exception, List<StackFrame>> onException,
			Endpoint endpoint, int instanceNumber, string platform, bool option1, bool option2)
		{
			initialized = true;
		}

		/// <summary>Delivers the replies of the requests made before this call. If a callback throws, the replies
		/// not yet delivered stay first in line for the next Think.</summary>
		public void Think()
		{
			Queue<Action> due = replies;
			replies = new Queue<Action>();
			try
			{
				while (due.Count > 0) due.Dequeue()();
			}
			finally
			{
				while (replies.Count > 0) due.Enqueue(replies.Dequeue());
				replies = due;
			}
		}

		public DateTime? GetUtcTime()
		{
			return DateTime.UtcNow;
		}

		#region Login

		/// <summary>Logs in by this device (or resumes the last email login); the callback runs on the next Think only when PENDING is returned.</summary>
		public LoginState Login(Action<bool> callback)
		{
			if (!initialized) return LoginState.ERROR;
			if (loginType != LoginType.NONE) return LoginState.ALREADY_LOGGED_IN;
			replies.Enqueue(() =>
			{
				ServerPlayer p = sessionEmail != null ? server.ByEmail(sessionEmail) : null;
				if (p != null) Begin(p, LoginType.EMAIL, p.Email);
				else Begin(server.DevicePlayer(deviceId), LoginType.DEVICE, deviceId);
				callback?.Invoke(true);
			});
			return LoginState.PENDING;
		}

		public void Logout(Action callback)
		{
			replies.Enqueue(() =>
			{
				me = null;
				loginType = LoginType.NONE;
				loginId = null;
				sessionEmail = null;
				callback?.Invoke();
			});
		}

		public void LoginEmailPlayer(string email, string password, Action<bool> callback)
		{
			replies.Enqueue(() =>
			{
				ServerPlayer p = server.ByEmail(email);
				bool ok = p != null && p.Password == password;
				if (ok)
				{
					sessionEmail = p.Email;
					Begin(p, LoginType.EMAIL, p.Email);
				}
				else loginError = ErrorType.CREDENTIAL_NOT_FOUND;
				callback?.Invoke(ok);
			});
		}

		public LoginState RegisterEmail(string email, string password, Action<bool> callback)
		{
			if (!initialized || me == null) return LoginState.ERROR;
			replies.Enqueue(() => callback?.Invoke(AttachEmail(email, password)));
			return LoginState.PENDING;
		}

		public void AssociateEmailToAdditionalPlayer(string email, string password, Action<bool> callback)
		{
			replies.Enqueue(() => callback?.Invoke(AttachEmail(email, password)));
		}

		public void LoginFacebookPlayer(Action<bool> callback)
		{
			replies.Enqueue(() => SocialLoginFails(callback));
		}

		public LoginState RegisterFacebook(Action<bool> callback)
		{
			if (!initialized) return LoginState.ERROR;
			replies.Enqueue(() => SocialLoginFails(callback));
			return LoginState.PENDING;
		}

		public void AssociateFacebookToAdditionalPlayer(Action<bool> callback)
		{
			replies.Enqueue(() => SocialLoginFails(callback));
		}

		public void ForgotEmailPassword(string email, string gameId, ForgotEmailPasswordMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new ForgotEmailPasswordMessage();
			replies.Enqueue(() =>
			{
				if (server.ByEmail(email) == null) m.response.Fail("NOT_FOUND", "No player is registered with " + email);
				callback?.Invoke(m);
			});
		}

		public void UpdateEmailPassword(string email, string oldPassword, string newPassword, string gameId, UpdateEmailPasswordMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new UpdateEmailPasswordMessage();
			replies.Enqueue(() =>
			{
				ServerPlayer p = server.ByEmail(email);
				if (p == null || p.Password != oldPassword) m.response.Fail("INVALID_PASSWORD", "Email or password is wrong.");
				else if (string.IsNullOrEmpty(newPassword)) m.response.Fail("INVALID_PASSWORD", "The new password is empty.");
				else p.Password = newPassword;
				callback?.Invoke(m);
			});
		}

		/// <summary>A name another player holds is refused with suggested free names.</summary>
		public void ChangeNickName(string oldNickName, string newNickName, Action<bool, List<string>> callback, float timeout = 0f)
		{
			ServerPlayer p = me;
			replies.Enqueue(() =>
			{
				ServerPlayer holder = server.ByNickName(newNickName);
				bool ok = p != null && !string.IsNullOrEmpty(newNickName) && (holder == null || holder == p);
				List<string> suggestions = new List<string>();
				if (ok) p.NickName = newNickName;
				else if (p != null && holder != null)
					for (int i = 1; suggestions.Count < 3; i++)
						if (server.ByNickName(newNickName + i) == null) suggestions.Add(newNickName + i);
				callback?.Invoke(ok, suggestions);
			});
		}

		void Begin(ServerPlayer p, LoginType type, string id)
		{
			me = p;
			loginType = type;
			loginId = id;
			loginError = ErrorType.NONE;
		}

		bool AttachEmail(string email, string password)
		{
			ServerPlayer holder = server.ByEmail(email);
			if (me == null || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || (holder != null && holder != me)) return false;
			me.Email = email;
			me.Password = password;
			sessionEmail = email;
			Begin(me, LoginType.EMAIL, email);
			return true;
		}

		void SocialLoginFails(Action<bool> callback)
		{
			loginError = ErrorType.SOCIAL_LOGIN_FAILED;
			callback?.Invoke(false);
		}

		#endregion

		/// <summary>Queues a request of the logged-in player: work runs on the next Think (a request without a login is refused), then the callback.</summary>
		void Send(TelbetoResponse response, Action<ServerPlayer> work, Action deliver)
		{
			ServerPlayer p = me;
			replies.Enqueue(() =>
			{
				if (p == null) response.Fail("NOT_LOGGED_IN", "No player is logged in.");
				else work(p);
				deliver();
			});
		}

		static List<PlayerAttribute> Read(Dictionary<string, object> attributes, List<string> names)
		{
			return attributes.Where(a => names == null || names.Contains(a.Key))
				.Select(a => new PlayerAttribute { name = a.Key, value = TelbetoServer.Copy(a.Value) }).ToList();
		}

		static List<GroupAttribute> ReadGroup(Dictionary<string, object> attributes, List<string> names)
		{
			return Read(attributes, names).Select(a => new GroupAttribute { name = a.name, value = a.value }).ToList();
		}

		#region Player attributes

		public void SetAttributes(string playerId, List<PlayerAttribute> attributes, SetAttributesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new SetAttributesMessage();
			var sent = attributes.Select(a => new KeyValuePair<string, object>(a.name, TelbetoServer.Copy(a.value))).ToList();
			Send(m.response, p =>
			{
				if (playerId != p.Id) m.response.Fail("NOT_ALLOWED", "A player may only set their own attributes.");
				else foreach (var a in sent) TelbetoServer.Store(p.Attributes, a.Key, a.Value);
			}, () => callback?.Invoke(m));
		}

		public void GetAllAttributes(string playerId, GetAllAttributesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetAllAttributesMessage();
			Send(m.response, p =>
			{
				ServerPlayer owner = server.Player(playerId);
				if (owner == null) m.response.Fail("NOT_FOUND", "No player " + playerId);
				else m.response.attributes = Read(owner.Attributes, null);
			}, () => callback?.Invoke(m));
		}

		public void GetAttributes(string playerId, List<string> names, GetAttributesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetAttributesMessage();
			Send(m.response, p =>
			{
				ServerPlayer owner = server.Player(playerId);
				if (owner == null) m.response.Fail("NOT_FOUND", "No player " + playerId);
				else
				{
					m.response.playerInfo = owner.Info;
					m.response.attributes = Read(owner.Attributes, names);
				}
			}, () => callback?.Invoke(m));
		}

		public void GetAttributesForPlayers(List<string> playerIds, List<string> names, GetAttributesForPlayersMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetAttributesForPlayersMessage();
			Send(m.response, p =>
			{
				foreach (ServerPlayer owner in playerIds.Select(server.Player).Where(o => o != null))
					m.response.playerAndAttributesList.Add(new PlayerAndAttributes { playerInfo = owner.Info, attributes = Read(owner.Attributes, names) });
			}, () => callback?.Invoke(m));
		}

		public void SearchForPlayers(PlayerCredentialType credential, List<string> values, int maxResults, SearchForPlayersMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new SearchForPlayersMessage();
			Send(m.response, p =>
			{
				// No player of this server has a Facebook or Google credential.
				foreach (string value in values)
				{
					ServerPlayer found = credential == PlayerCredentialType.NICKNAME ? server.ByNickName(value)
						: credential == PlayerCredentialType.EMAIL ? server.ByEmail(value) : null;
					if (found != null && m.response.players.Count < maxResults && !m.response.players.Any(i => i.playerId == found.Id))
						m.response.players.Add(found.Info);
				}
			}, () => callback?.Invoke(m));
		}

		#endregion

		#region Groups

		public void CreateGroup(string name, string type, List<GroupAttribute> attributes, bool joinable,
			CreateGroupRequest.OwnerAbandonBehaviour abandonBehaviour, CreateGroupMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new CreateGroupMessage();
			var sent = attributes.Select(a => new KeyValuePair<string, object>(a.name, TelbetoServer.Copy(a.value))).ToList();
			Send(m.response, p =>
			{
				if (string.IsNullOrEmpty(name) || server.Groups.ContainsKey(name)) { m.response.Fail("GROUP_EXISTS", "A group named " + name + " exists."); return; }
				var g = new ServerGroup { Name = name, Type = type, OwnerId = p.Id, Joinable = joinable, Abandon = abandonBehaviour, LastUpdated = DateTime.UtcNow };
				g.Members.Add(p.Id);
				foreach (var a in sent) TelbetoServer.Store(g.Attributes, a.Key, a.Value);
				server.Groups.Add(name, g);
			}, () => callback?.Invoke(m));
		}

		/// <summary>The named group of that type when the player is one of its members.</summary>
		ServerGroup MyGroup(ServerPlayer p, string name, string type, TelbetoResponse response)
		{
			ServerGroup g = server.Group(name, type);
			if (g == null || !g.Members.Contains(p.Id))
			{
				response.Fail("NOT_FOUND", "No " + type + " group " + name + " with this player in it.");
				return null;
			}
			return g;
		}

		public void SetGroupAttributes(string name, string type, List<GroupAttribute> attributes, SetGroupAttributesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new SetGroupAttributesMessage();
			var sent = attributes.Select(a => new KeyValuePair<string, object>(a.name, TelbetoServer.Copy(a.value))).ToList();
			Send(m.response, p =>
			{
				ServerGroup g = MyGroup(p, name, type, m.response);
				if (g == null) return;
				foreach (var a in sent) TelbetoServer.Store(g.Attributes, a.Key, a.Value);
				g.LastUpdated = DateTime.UtcNow;
			}, () => callback?.Invoke(m));
		}

		public void GetGroupAttributes(string name, string type, List<string> names, GetGroupAttributesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetGroupAttributesMessage();
			Send(m.response, p =>
			{
				ServerGroup g = MyGroup(p, name, type, m.response);
				if (g != null) m.response.attributes = ReadGroup(g.Attributes, names);
			}, () => callback?.Invoke(m));
		}

		/// <summary>Groups that are gone or that the player is not in are left out of the answer.</summary>
		public void GetGroupsAttributesById(List<string> groupIds, List<string> names, GetGroupsAttributesByIdMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetGroupsAttributesByIdMessage();
			Send(m.response, p =>
			{
				foreach (string id in groupIds)
				{
					ServerGroup g = server.Group(id, null);
					if (g != null && g.Members.Contains(p.Id))
						m.response.groupsAndAttributes.Add(new GroupAttributes { attributes = ReadGroup(g.Attributes, names) });
				}
			}, () => callback?.Invoke(m));
		}

		/// <summary>Every group the player is in, of any type; size 0 means all in one page.</summary>
		public void GetMyGroupsMetaData(int page, int size, GetMyGroupsMetaDataMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetMyGroupsMetaDataMessage();
			Send(m.response, p =>
			{
				IEnumerable<ServerGroup> mine = server.Groups.Values.Where(g => g.Members.Contains(p.Id));
				if (size > 0) mine = mine.Skip(page * size).Take(size);
				m.response.groups = mine.Select(g => new GroupMetaData { groupId = g.Name, name = g.Name, type = g.Type, lastUpdatedDate = g.LastUpdated }).ToList();
			}, () => callback?.Invoke(m));
		}

		public void GetMyGroups(string type, GetMyGroupsMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetMyGroupsMessage();
			Send(m.response, p =>
			{
				m.response.groups = server.Groups.Values.Where(g => g.Type == type && g.Members.Contains(p.Id))
					.Select(g => new GroupSummary { name = g.Name, attributes = ReadGroup(g.Attributes, null) }).ToList();
			}, () => callback?.Invoke(m));
		}

		public void LeaveGroup(string name, string type, LeaveGroupMessage.OnResponse callback = null, float timeout = 0f)
		{
			var m = new LeaveGroupMessage();
			Send(m.response, p =>
			{
				ServerGroup g = MyGroup(p, name, type, m.response);
				if (g != null) server.Leave(g, p.Id);
			}, () => callback?.Invoke(m));
		}

		/// <summary>validForSeconds 0 means the invite does not expire.</summary>
		public void SendJoinGroupInvite(string name, string type, string toPlayerId, long validForSeconds, string text,
			SendJoinGroupInviteMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new SendJoinGroupInviteMessage();
			Send(m.response, p =>
			{
				ServerGroup g = MyGroup(p, name, type, m.response);
				if (g == null) return;
				if (server.Player(toPlayerId) == null || g.Members.Contains(toPlayerId)) { m.response.Fail("NOT_FOUND", "No player " + toPlayerId + " to invite."); return; }
				var invite = new ServerInvite { Id = server.NextId(), GroupName = g.Name, FromId = p.Id, ToId = toPlayerId };
				if (validForSeconds > 0) invite.Expires = DateTime.UtcNow.AddSeconds(validForSeconds);
				server.Invites.Add(invite);
				m.response.invitationId = invite.Id;
			}, () => callback?.Invoke(m));
		}

		public void GetMyReceivedGroupInvites(string type, GetMyReceivedGroupInvitesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetMyReceivedGroupInvitesMessage();
			Send(m.response, p =>
			{
				server.Invites.RemoveAll(i => i.Expires < DateTime.UtcNow);
				foreach (ServerInvite i in server.Invites.Where(i => i.ToId == p.Id && server.Group(i.GroupName, type) != null))
					m.response.receivedGroupInvites.Add(new ReceivedGroupInvite { invitationId = i.Id, senderPlayerInfo = server.Player(i.FromId).Info });
			}, () => callback?.Invoke(m));
		}

		/// <summary>Joins the invite's group unless it already holds maxMembers players.</summary>
		public void AcceptJoinGroupInvite(long invitationId, int maxMembers, AcceptJoinGroupInviteMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new AcceptJoinGroupInviteMessage();
			Send(m.response, p =>
			{
				m.response.invitationId = invitationId;
				ServerInvite invite = server.Invites.FirstOrDefault(i => i.Id == invitationId && i.ToId == p.Id && !(i.Expires < DateTime.UtcNow));
				ServerGroup g = invite != null ? server.Group(invite.GroupName, null) : null;
				if (g == null) { m.response.Fail("NOT_FOUND", "No invitation " + invitationId); return; }
				if (!g.Joinable || (maxMembers > 0 && g.Members.Count >= maxMembers)) { m.response.Fail("GROUP_FULL", "Group " + g.Name + " takes no more players."); return; }
				server.Invites.Remove(invite);
				if (!g.Members.Contains(p.Id)) g.Members.Add(p.Id);
				g.LastUpdated = DateTime.UtcNow;
			}, () => callback?.Invoke(m));
		}

		#endregion

		#region Currencies, leaderboards, matchmaking

		public void GetCurrencies(GetCurrenciesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetCurrenciesMessage();
			Send(m.response, p =>
			{
				m.response.currencies = p.Currencies.Select(c => new Currency { type = c.Key, value = c.Value }).ToList();
			}, () => callback?.Invoke(m));
		}

		public void SetCurrencies(List<Currency> currencies, SetCurrenciesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new SetCurrenciesMessage();
			var sent = currencies.Select(c => new Currency { type = c.type, value = c.value }).ToList();
			Send(m.response, p =>
			{
				if (sent.Any(c => !p.Currencies.ContainsKey(c.type) || c.value < 0)) { m.response.Fail("INVALID_CURRENCY", "Unknown currency or negative balance."); return; }
				foreach (Currency c in sent) p.Currencies[c.type] = c.value;
			}, () => callback?.Invoke(m));
		}

		public void GetLeaderboardEntries(string leaderboardName, List<string> ownerIds, EntityType entityType, GetLeaderboardEntriesMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetLeaderboardEntriesMessage();
			Send(m.response, p =>
			{
				m.response.entries = server.Ranked(leaderboardName).Where(e => ownerIds.Contains(e.ownerId)).ToList();
			}, () => callback?.Invoke(m));
		}

		/// <summary>Entries ranked minRank to maxRank (1 is the highest value), with the board's size.</summary>
		public void GetLeaderboardEntriesByRankRange(string leaderboardName, int minRank, int maxRank, EntityType entityType,
			GetLeaderboardEntriesByRankRangeMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetLeaderboardEntriesByRankRangeMessage();
			Send(m.response, p =>
			{
				List<RankedLeaderboardEntry> ranked = server.Ranked(leaderboardName);
				m.response.totalEntries = ranked.Count;
				m.response.entries = ranked.Where(e => e.entryValueRank >= minRank && e.entryValueRank <= maxRank).ToList();
			}, () => callback?.Invoke(m));
		}

		public void ApplyDeltaToLeaderboardEntry(string leaderboardName, string ownerId, long delta, ApplyDeltaToLeaderboardEntryMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new ApplyDeltaToLeaderboardEntryMessage();
			m.response.leaderboardName = leaderboardName;
			Send(m.response, p => server.AddToLeaderboard(leaderboardName, ownerId, delta), () => callback?.Invoke(m));
		}

		public void RemoveLeaderboardEntry(string leaderboardName, string ownerId, RemoveLeaderboardEntryMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new RemoveLeaderboardEntryMessage();
			m.response.leaderboardName = leaderboardName;
			Send(m.response, p =>
			{
				List<KeyValuePair<string, long>> entries;
				if (!server.Leaderboards.TryGetValue(leaderboardName, out entries) || entries.RemoveAll(e => e.Key == ownerId) == 0)
					m.response.Fail("NOT_FOUND", ownerId + " has no entry on " + leaderboardName);
			}, () => callback?.Invoke(m));
		}

		/// <summary>Sets each player's score in its matchmaking pool.</summary>
		public void SetMatchmakingScores(List<MatchmakingScore> scores, SetMatchmakingScoresMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new SetMatchmakingScoresMessage();
			var sent = scores.Select(s => new MatchmakingScore { matchmakingId = s.matchmakingId, playerId = s.playerId, score = s.score }).ToList();
			Send(m.response, p =>
			{
				foreach (MatchmakingScore s in sent)
				{
					List<MatchmakingScore> pool;
					if (!server.Matchmaking.TryGetValue(s.matchmakingId, out pool)) server.Matchmaking[s.matchmakingId] = pool = new List<MatchmakingScore>();
					pool.RemoveAll(e => e.playerId == s.playerId);
					pool.Add(s);
				}
			}, () => callback?.Invoke(m));
		}

		/// <summary>Up to maxResults other players of the pool whose score lies in [minScore, maxScore], longest waiting first.</summary>
		public void GetMatchesByScoreRange(string matchmakingId, PresenceType presence, string playerId, long minScore, long maxScore, int maxResults,
			GetMatchesByScoreRangeMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetMatchesByScoreRangeMessage();
			Send(m.response, p =>
			{
				List<MatchmakingScore> pool;
				if (server.Matchmaking.TryGetValue(matchmakingId, out pool))
					m.response.entries = pool.Where(e => e.playerId != playerId && e.score >= minScore && e.score <= maxScore).Take(maxResults)
						.Select(e => new MatchmakingScore { matchmakingId = e.matchmakingId, playerId = e.playerId, score = e.score }).ToList();
			}, () => callback?.Invoke(m));
		}

		#endregion

		#region Mail

		public SendMailMessage SendMail(string fromPlayerId, string toPlayerId, string subject, string body, List<string> tags, SendMailMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new SendMailMessage();
			m.request.toPlayerId = toPlayerId;
			m.request.body = body;
			m.request.tags = tags != null ? new List<string>(tags) : new List<string>();
			Send(m.response, p =>
			{
				ServerPlayer to = server.Player(toPlayerId);
				if (fromPlayerId != p.Id || to == null) { m.response.Fail("NOT_FOUND", "Cannot send mail from " + fromPlayerId + " to " + toPlayerId); return; }
				var mail = new MailMessage { id = server.NextId(), fromPlayerInfo = p.Info, body = body, tags = new List<string>(m.request.tags) };
				to.Mail.Add(mail);
				if (to == me) replies.Enqueue(() =>
				{
					foreach (var notify in mailCallbacks.ToList()) notify(new MailMessageNotification { message = CopyMail(mail) });
				});
			}, () => callback?.Invoke(m));
			return m;
		}

		/// <summary>The player's mail carrying every tag asked for, newest first, one page of size messages (size 0: all).</summary>
		public GetMailMessage GetMail(int page, int size, bool unreadOnly, List<string> tags, GetMailMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new GetMailMessage();
			m.response.page = page;
			m.response.size = size;
			Send(m.response, p =>
			{
				IEnumerable<MailMessage> mail = p.Mail.Where(x => (!unreadOnly || !x.isRead) && (tags == null || tags.All(x.tags.Contains))).Reverse();
				if (size > 0) mail = mail.Skip(page * size).Take(size);
				m.response.messages = mail.Select(CopyMail).ToList();
			}, () => callback?.Invoke(m));
			return m;
		}

		public void MarkMailAsRead(long id)
		{
			ServerPlayer p = me;
			replies.Enqueue(() =>
			{
				MailMessage mail = p != null ? p.Mail.FirstOrDefault(x => x.id == id) : null;
				if (mail != null) mail.isRead = true;
			});
		}

		public void AddMailMessageCallback(Action<MailMessageNotification> callback)
		{
			mailCallbacks.Add(callback);
		}

		public void RemoveMailMessageCallback(Action<MailMessageNotification> callback)
		{
			mailCallbacks.Remove(callback);
		}

		static MailMessage CopyMail(MailMessage x)
		{
			return new MailMessage { id = x.id, fromPlayerInfo = x.fromPlayerInfo, body = x.body, tags = new List<string>(x.tags), isRead = x.isRead };
		}

		#endregion

		#region Custom game server and purchases

		/// <summary>Hands the JSON request (src/*Request.cs) to the custom game-server handlers; the answer's JSON is response.payload.</summary>
		public void CustomGameServerMessage(object payload, string cgsId, CustomGameServerMessageMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new CustomGameServerMessageMessage();
			string json = payload != null ? payload.ToString() : null;
			Send(m.response, p => m.response.payload = CustomGameServer.Handle(server, p, json, m.response), () => callback?.Invoke(m));
		}

		/// <summary>Answers "not paid" unless AcceptPurchaseReceipts is set; a consumed receipt is never paid again.</summary>
		public void ValidateInAppPurchase(string receipt, ValidateInAppPurchaseMessage.OnResponse callback, float timeout = 0f)
		{
			var m = new ValidateInAppPurchaseMessage();
			m.request.receipt = receipt;
			Send(m.response, p =>
			{
				if (!AcceptPurchaseReceipts || string.IsNullOrEmpty(receipt) || server.ConsumedReceipts.Contains(receipt))
					m.response.Fail("NOT_PAID", "The store did not confirm this purchase.");
				else server.ValidatedReceipts.Add(receipt);
			}, () => callback?.Invoke(m));
		}

		public void ConsumeInAppPurchase(string receipt, Action<bool> callback)
		{
			replies.Enqueue(() =>
			{
				bool ok = receipt != null && server.ValidatedReceipts.Remove(receipt) && server.ConsumedReceipts.Add(receipt);
				callback?.Invoke(ok);
			});
		}

		#endregion
	}
}
