// Stands in for the request/response message classes of the game server's client SDK (zenmetor.Telbeto):
// each XMessage carries the response (and, where callers read it, the request) and names its callback
// type XMessage.OnResponse.
using System.Collections.Generic;
using zenmetor.Telbeto.Commons.Cml;

namespace zenmetor.Telbeto
{
	public class TelbetoResponse
	{
		public Status status = Status.SUCCESS;
		public string description = string.Empty;
		public string errorType = string.Empty;

		internal void Fail(string error, string text)
		{
			status = Status.ERROR;
			errorType = error;
			description = text;
		}
	}

	public abstract class TelbetoMessage<TResponse> where TResponse : TelbetoResponse, new()
	{
		public TResponse response = new TResponse();
	}

	public class SetAttributesMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(SetAttributesMessage message); }

	public class GetAllAttributesMessage : TelbetoMessage<GetAllAttributesMessage.Response>
	{
		public delegate void OnResponse(GetAllAttributesMessage message);
		public class Response : TelbetoResponse { public List<PlayerAttribute> attributes = new List<PlayerAttribute>(); }
	}

	public class GetAttributesMessage : TelbetoMessage<GetAttributesMessage.Response>
	{
		public delegate void OnResponse(GetAttributesMessage message);
		public class Response : TelbetoResponse { public PlayerInfo playerInfo; public List<PlayerAttribute> attributes = new List<PlayerAttribute>(); }
	}

	public class GetAttributesForPlayersMessage : TelbetoMessage<GetAttributesForPlayersMessage.Response>
	{
		public delegate void OnResponse(GetAttributesForPlayersMessage message);
		public class Response : TelbetoResponse { public List<PlayerAndAttributes> playerAndAttributesList = new List<PlayerAndAttributes>(); }
	}

	public class CreateGroupMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(CreateGroupMessage message); }

	public class SetGroupAttributesMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(SetGroupAttributesMessage message); }

	public class GetGroupAttributesMessage : TelbetoMessage<GetGroupAttributesMessage.Response>
	{
		public delegate void OnResponse(GetGroupAttributesMessage message);
		public class Response : TelbetoResponse { public List<GroupAttribute> attributes = new List<GroupAttribute>(); }
	}

	public class GetGroupsAttributesByIdMessage : TelbetoMessage<GetGroupsAttributesByIdMessage.Response>
	{
		public delegate void OnResponse(GetGroupsAttributesByIdMessage message);
		public class Response : TelbetoResponse { public List<GroupAttributes> groupsAndAttributes = new List<GroupAttributes>(); }
	}

	public class GetMyGroupsMessage : TelbetoMessage<GetMyGroupsMessage.Response>
	{
		public delegate void OnResponse(GetMyGroupsMessage message);
		public class Response : TelbetoResponse { public List<GroupSummary> groups = new List<GroupSummary>(); }
	}

	public class GetMyGroupsMetaDataMessage : TelbetoMessage<GetMyGroupsMetaDataMessage.Response>
	{
		public delegate void OnResponse(GetMyGroupsMetaDataMessage message);
		public class Response : TelbetoResponse { public List<GroupMetaData> groups = new List<GroupMetaData>(); }
	}

	public class LeaveGroupMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(LeaveGroupMessage message); }

	public class SendJoinGroupInviteMessage : TelbetoMessage<SendJoinGroupInviteMessage.Response>
	{
		public delegate void OnResponse(SendJoinGroupInviteMessage message);
		public class Response : TelbetoResponse { public long invitationId; }
	}

	public class GetMyReceivedGroupInvitesMessage : TelbetoMessage<GetMyReceivedGroupInvitesMessage.Response>
	{
		public delegate void OnResponse(GetMyReceivedGroupInvitesMessage message);
		public class Response : TelbetoResponse { public List<ReceivedGroupInvite> receivedGroupInvites = new List<ReceivedGroupInvite>(); }
	}

	public class AcceptJoinGroupInviteMessage : TelbetoMessage<AcceptJoinGroupInviteMessage.Response>
	{
		public delegate void OnResponse(AcceptJoinGroupInviteMessage message);
		public class Response : TelbetoResponse { public long invitationId; }
	}

	public class GetCurrenciesMessage : TelbetoMessage<GetCurrenciesMessage.Response>
	{
		public delegate void OnResponse(GetCurrenciesMessage message);
		public class Response : TelbetoResponse { public List<Currency> currencies = new List<Currency>(); }
	}

	public class SetCurrenciesMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(SetCurrenciesMessage message); }

	/// <summary>Named by the game's unused ApplyCurrencyDeltaCallback only; currency deltas travel as custom game-server messages.</summary>
	public class ApplyCurrencyDeltaMessage : TelbetoMessage<TelbetoResponse> { }

	public class GetLeaderboardEntriesMessage : TelbetoMessage<GetLeaderboardEntriesMessage.Response>
	{
		public delegate void OnResponse(GetLeaderboardEntriesMessage message);
		public class Response : TelbetoResponse { public List<RankedLeaderboardEntry> entries = new List<RankedLeaderboardEntry>(); }
	}

	public class GetLeaderboardEntriesByRankRangeMessage : TelbetoMessage<GetLeaderboardEntriesByRankRangeMessage.Response>
	{
		public delegate void OnResponse(GetLeaderboardEntriesByRankRangeMessage message);
		public class Response : TelbetoResponse { public List<RankedLeaderboardEntry> entries = new List<RankedLeaderboardEntry>(); public long totalEntries; }
	}

	public class ApplyDeltaToLeaderboardEntryMessage : TelbetoMessage<ApplyDeltaToLeaderboardEntryMessage.Response>
	{
		public delegate void OnResponse(ApplyDeltaToLeaderboardEntryMessage message);
		public class Response : TelbetoResponse { public string leaderboardName; }
	}

	public class RemoveLeaderboardEntryMessage : TelbetoMessage<RemoveLeaderboardEntryMessage.Response>
	{
		public delegate void OnResponse(RemoveLeaderboardEntryMessage message);
		public class Response : TelbetoResponse { public string leaderboardName; }
	}

	public class SetMatchmakingScoresMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(SetMatchmakingScoresMessage message); }

	public class GetMatchesByScoreRangeMessage : TelbetoMessage<GetMatchesByScoreRangeMessage.Response>
	{
		public delegate void OnResponse(GetMatchesByScoreRangeMessage message);
		public class Response : TelbetoResponse { public List<MatchmakingScore> entries = new List<MatchmakingScore>(); }
	}

	public class SearchForPlayersMessage : TelbetoMessage<SearchForPlayersMessage.Response>
	{
		public delegate void OnResponse(SearchForPlayersMessage message);
		public class Response : TelbetoResponse { public List<PlayerInfo> players = new List<PlayerInfo>(); }
	}

	public class GetMailMessage : TelbetoMessage<GetMailMessage.Response>
	{
		public delegate void OnResponse(GetMailMessage message);
		public class Response : TelbetoResponse { public int page, size; public List<MailMessage> messages = new List<MailMessage>(); }
	}

	public class SendMailMessage : TelbetoMessage<TelbetoResponse>
	{
		public delegate void OnResponse(SendMailMessage message);
		public class Request { public string toPlayerId, body; public List<string> tags; }
		public Request request = new Request();
		public bool succeeded { get { return response.status == Status.SUCCESS; } }
	}

	public class CustomGameServerMessageMessage : TelbetoMessage<CustomGameServerMessageResponse>
	{
		public delegate void OnResponse(CustomGameServerMessageMessage message);
	}

	public class ValidateInAppPurchaseMessage : TelbetoMessage<TelbetoResponse>
	{
		public delegate void OnResponse(ValidateInAppPurchaseMessage message);
		public class Request { public string receipt; }
		public Request request = new Request();
	}

	public class ForgotEmailPasswordMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(ForgotEmailPasswordMessage message); }

	public class UpdateEmailPasswordMessage : TelbetoMessage<TelbetoResponse> { public delegate void OnResponse(UpdateEmailPasswordMessage message); }
}
