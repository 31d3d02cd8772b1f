// Stands in for the game's second server, GameServer.GameServerManager (welcome codes), kept in memory in
// this process: the first request of a user creates that user's welcome pack with a new code, later
// requests answer the same pack. Answers use the game's own GameServer.ResponseStatus.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class WelcomePack
	{
		public string Code;
		public bool Claimed;
	}

	public class WelcomePackResponse
	{
		public ResponseStatus ResponseStatus;
		public WelcomePack WelcomePack;
	}

	public class GameServerManager
	{
		public static readonly GameServerManager Instance = new GameServerManager();

		const string CodeLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		readonly Dictionary<string, WelcomePack> packs = new Dictionary<string, WelcomePack>();
		readonly Random random = new Random();
		string endpointUrl;

		/// <summary>Requests made before the game knows the server's endpoint fail with NETWORK_ERROR.</summary>
		public void Initialize(string endpointUrl)
		{
			this.endpointUrl = endpointUrl;
		}

		public void GenerateWelcomePack(string userId, string data, Action<WelcomePackResponse> callback)
		{
			var response = new WelcomePackResponse { ResponseStatus = ResponseStatus.NO_ERROR };
			if (string.IsNullOrEmpty(endpointUrl)) response.ResponseStatus = ResponseStatus.NETWORK_ERROR;
			else if (string.IsNullOrEmpty(userId)) response.ResponseStatus = ResponseStatus.NOT_FOUND;
			else
			{
				WelcomePack pack;
				if (!packs.TryGetValue(userId, out pack))
				{
					string code;
					do code = new string(Enumerable.Range(0, 8).Select(i => CodeLetters[random.Next(CodeLetters.Length)]).ToArray());
					while (packs.Values.Any(p => p.Code == code));
					packs[userId] = pack = new WelcomePack { Code = code };
				}
				response.WelcomePack = pack;
				if (pack.Claimed) response.ResponseStatus = ResponseStatus.WELCOME_PACK_ALREADY_CLAIMED;
			}
			if (callback != null) callback(response);
		}
	}
}
