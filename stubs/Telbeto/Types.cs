// Stands in for the data records of the game server's client SDK (zenmetor.Telbeto): attributes,
// players, currencies, matchmaking and leaderboard entries, groups, invites, mail, push and logging.
using System;
using System.Collections.Generic;

namespace zenmetor.Telbeto
{
	public class PlayerInfo
	{
		public string playerId;
		public string nickName;
	}

	public class PlayerAttribute
	{
		public string name;
		public object value;
	}

	public class GroupAttribute
	{
		public string name;
		public object value;
	}

	public class PlayerAndAttributes
	{
		public PlayerInfo playerInfo;
		public List<PlayerAttribute> attributes;
	}

	public class Currency
	{
		/// <summary>A currency id of MTX_CurrencyType.</summary>
		public int type;
		public int value;
	}

	public class MatchmakingScore
	{
		public string matchmakingId;
		public string playerId;
		public long score;
	}

	public class RankedLeaderboardEntry
	{
		public string ownerId;
		/// <summary>1 for the highest value.</summary>
		public long entryValueRank;
		public long value;
		/// <summary>The owner's nickname.</summary>
		public string extraInfo;
	}

	public class GroupMetaData
	{
		public string groupId;
		public string name;
		public string type;
		public DateTime lastUpdatedDate;
	}

	public class GroupSummary
	{
		public string name;
		public List<GroupAttribute> attributes;
	}

	public class GroupAttributes
	{
		public List<GroupAttribute> attributes;
	}

	public class ReceivedGroupInvite
	{
		public long invitationId;
		public PlayerInfo senderPlayerInfo;
	}

	public class CreateGroupRequest
	{
		/// <summary>What happens to a group when its owner leaves it.</summary>
		public enum OwnerAbandonBehaviour { DELETE_GROUP }
	}

	public class MailMessage
	{
		public long id;
		public PlayerInfo fromPlayerInfo;
		public string body;
		public List<string> tags;
		public bool isRead;
	}

	public class MailMessageNotification
	{
		public MailMessage message;
	}

	/// <summary>The social sign-in the SDK is handed at InitTelbeto (BasicFacebook implements it).</summary>
	public interface FacebookWrapper
	{
	}

	/// <summary>There is no device here for push messages to reach: registering and sending do nothing.</summary>
	public static class PushNotification
	{
		public static void Register(List<string> tags, bool enabled)
		{
		}

		public static void SendPushNotification(string playerId, string message)
		{
		}
	}

	/// <summary>Base of the game's named loggers; the stand-in logs nothing and drops the name.</summary>
	public class LoggerSingleton<T>
	{
		public static void SetLoggerName(string name)
		{
		}
	}
}
