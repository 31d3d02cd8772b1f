using System;
using System.Collections.Generic;
using System.Reflection;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

/// <summary>
/// The compete jobs' part of the harness: editor references of their screens the scene filler cannot guess,
/// and other players of the server stand-in (for leagues, which start only when full), reached through the
/// stand-in's own server object, as another device would.
/// </summary>
public static partial class Game
{
	static readonly bool competeScene = CompeteScene();
	static readonly Assembly ServerAssembly = typeof(Telbeto).Assembly;

	static bool CompeteScene()
	{
		Scene.Known["StatsGamesMenu.statsRowHeaderItem"] = typeof(StatsRowHeader);
		foreach (string tab in new[] { "Ring", "Player", "Gold", "Mystery" })
		{
			Scene.Known["ShellManager.leagues" + tab + "Menu"] = typeof(LeaguesListMenu);
		}
		return true;
	}

	static object Server { get { return ServerAssembly.GetType("zenmetor.Telbeto.TelbetoServer").GetField("Shared").GetValue(null); } }

	static object ServerCall(string method, params object[] args)
	{
		return Server.GetType().GetMethod(method).Invoke(Server, args);
	}

	static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name).GetValue(o); }

	/// <summary>A player of another device, with this player's saved team (its attributes) as his own; returns his ID.</summary>
	public static string OtherPlayer(string device)
	{
		object other = ServerCall("DevicePlayer", device);
		Dictionary<string, object> attributes = Field<Dictionary<string, object>>(other, "Attributes");
		foreach (KeyValuePair<string, object> a in Field<Dictionary<string, object>>(ServerCall("Player", User.ID), "Attributes"))
		{
			attributes[a.Key] = a.Value;
		}
		return Field<string>(other, "Id");
	}

	/// <summary>Sends a custom game-server request as another player; true when the server accepted it.</summary>
	public static bool SendAs(string playerId, BaseRequest request)
	{
		CustomGameServerMessageResponse response = new CustomGameServerMessageResponse();
		ServerAssembly.GetType("zenmetor.Telbeto.CustomGameServer").GetMethod("Handle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Invoke(null, new object[] { Server, ServerCall("Player", playerId), JSON.Encode(request), response });
		return response.status == Status.SUCCESS;
	}

	/// <summary>A game of this player (home) against his own team under another name, made by the game's GameManager.</summary>
	public static GameData NewGame(MatchType matchType, string opponentID, string competitionID = null)
	{
		UserData u = User;
		return AppManager.Instance.GameManager.CreateGame(matchType, u.ID, u.Name, u.RosterData, u.FranchiseRosterData, u.UpgradesOwned, u.Gameplan,
			u.ActiveUniform, u.UserProgressionData, opponentID, "Rival " + opponentID, u.RosterData, u.FranchiseRosterData, u.UpgradesOwned,
			u.Gameplan, u.ActiveUniform, u.UserProgressionData, competitionID);
	}

	/// <summary>Ends the game with the given final score, as the last out of the play loop leaves it.</summary>
	public static GameData Finish(GameData game, int userRuns, int opponentRuns)
	{
		bool visiting = game.IsCurrentUserVisitingTeam();
		game.Scoreboard.HomeTeamScore = visiting ? opponentRuns : userRuns;
		game.Scoreboard.VisitingTeamScore = visiting ? userRuns : opponentRuns;
		game.Complete = true;
		return game;
	}

	/// <summary>Makes a call that answers through a callback, runs frames until it answers, and returns the answer.</summary>
	public static bool Wait(Action<Action<bool>> call)
	{
		bool? answer = null;
		call(ok => answer = ok);
		RunUntil(() => answer != null);
		return answer.Value;
	}

	/// <summary>Runs a shell-menu step that may load the game scene (and so close the menu), then opens the menu again.</summary>
	public static ShellManager ThenMenu(Func<bool> done)
	{
		RunUntil(done);
		return OpenMenu();
	}

	/// <summary>Puts the player's currencies back to what a test found, through the game's own currency calls.</summary>
	public static void RestoreCurrencies(long soft, long hard)
	{
		Wait(done => SM.ApplyCurrencyDelta(ECurrencyType.SOFT, (int)(soft - User.SoftCurrency), done));
		Wait(done => SM.ApplyCurrencyDelta(ECurrencyType.HARD, (int)(hard - User.HardCurrency), done));
	}

	/// <summary>Adds to a player's entry on a leaderboard of the server stand-in (for boards of past days, which the game only reads).</summary>
	public static void AddToBoard(string board, string playerId, long value)
	{
		ServerCall("AddToLeaderboard", board, playerId, value);
	}

	/// <summary>Lets a second pass, as a person does between two taps (the shell ignores a tap within a second of the last).</summary>
	public static void Tap(Action tap)
	{
		RunFrames(61);
		tap();
	}

	/// <summary>The player attribute as the server stand-in holds it.</summary>
	public static object SavedAttribute(ETelbeToPlayerAttributeKey key)
	{
		List<PlayerAttribute> saved = null;
		Telbeto.Instance.GetAllAttributes(User.ID, message => saved = message.response.attributes);
		RunUntil(() => saved != null);
		PlayerAttribute attribute = saved.Find(a => a.name == key.ToString());
		return attribute != null ? attribute.value : null;
	}

	/// <summary>Leaves the games a test made, as the game list refresh leaves finished ones, so no other test finds them.</summary>
	public static void EndGames(IEnumerable<GameData> games)
	{
		foreach (GameData game in games)
		{
			Telbeto.Instance.LeaveGroup(game.ID, "Game");
			User.GameList.Delete(game.ID);
		}
		RunFrames(1);
	}
}
