using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

/// <summary>
/// What the tests ask of the server and the storage manager: calls run until they answer, what the server holds
/// for the player and his games, games made through the game's own create paths, and other players.
/// </summary>
public static partial class Game
{
	/// <summary>Runs a call that answers once through a callback, until it answers; returns the answer.</summary>
	public static T Answer<T>(Action<Action<T>> call)
	{
		T answer = default(T);
		bool answered = false;
		call(a => { answer = a; answered = true; });
		RunUntil(() => answered);
		return answer;
	}

	/// <summary>The player attribute as the server holds it (null when it has none of that name).</summary>
	public static object Saved(ETelbeToPlayerAttributeKey key)
	{
		List<PlayerAttribute> saved = Answer<List<PlayerAttribute>>(done => Telbeto.Instance.GetAllAttributes(User.ID, m => done(m.response.attributes)));
		return saved.Where(a => a.name == key.ToString()).Select(a => a.value).FirstOrDefault();
	}

	/// <summary>The player attribute as the server holds it, read back from its XML.</summary>
	public static T Saved<T>(ETelbeToPlayerAttributeKey key) where T : Serializable<T>
	{
		return Serializable<T>.FromXML((string)Saved(key));
	}

	/// <summary>The player's balance of that currency as the server holds it.</summary>
	public static long ServerCurrency(ECurrencyType type)
	{
		int id = type == ECurrencyType.HARD ? MTX_CurrencyType.HARD : MTX_CurrencyType.SOFT;
		return Answer<List<Currency>>(done => Telbeto.Instance.GetCurrencies(m => done(m.response.currencies))).Single(c => c.type == id).value;
	}

	/// <summary>Brings the player's currencies to the amounts (e.g. back to what a test found) through the game's own currency call.</summary>
	public static void SetCurrencies(long soft, long hard)
	{
		foreach (var delta in new[] { (ECurrencyType.SOFT, soft - User.SoftCurrency), (ECurrencyType.HARD, hard - User.HardCurrency) }.Where(d => d.Item2 != 0))
		{
			Assert.True(Answer<bool>(done => SM.ApplyCurrencyDelta(delta.Item1, (int)delta.Item2, done)));
		}
	}

	/// <summary>What the server holds for the game's group, as the game reads it back (the game data decompressed).</summary>
	public static Dictionary<string, object> GameGroup(string gameId)
	{
		List<GroupAttribute> attributes = Answer<List<GroupAttribute>>(done => Telbeto.Instance.GetGroupAttributes(gameId, "Game", null,
			m => done(m.response.attributes ?? new List<GroupAttribute>())));
		return attributes.ToDictionary(a => a.name, a => a.value is byte[] ? DataCompression.DecompressString((byte[])a.value) : a.value);
	}

	/// <summary>The game as saved in its group on the server.</summary>
	public static GameData SavedGame(GameData game)
	{
		return Serializable<GameData>.FromXML((string)GameGroup(game.ID)[ETelbeToGroupAttributeKey.GameDataCompressed.ToString()]);
	}

	/// <summary>The game groups the user is in: name, then the game's metadata.</summary>
	public static Dictionary<string, GameMetaData> MyGames()
	{
		List<GroupSummary> groups = Answer<List<GroupSummary>>(done => Telbeto.Instance.GetMyGroups("Game", m => done(m.response.groups)));
		return groups.ToDictionary(g => g.name, g => Serializable<GameMetaData>.FromXML(DataCompression.DecompressString(
			(byte[])g.attributes.Single(a => a.name == ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString()).value)));
	}

	/// <summary>Loads the game back from the server as the game loads the one to play (the active game cleared first); returns what it loaded.</summary>
	public static GameData LoadGame(GameData game)
	{
		AppManager.Instance.ActiveGame = null;
		Assert.True(Answer<bool>(done => SM.LoadActiveGame(game.ToMetaData(), done)));
		return AppManager.Instance.ActiveGame;
	}

	/// <summary>Leaves games a test made, as the game prunes old ones (LeaveGroup, then off the list), so no later test finds them.</summary>
	public static void Leave(params IEnumerable<GameData> games)
	{
		foreach (GameData game in games)
		{
			Telbeto.Instance.LeaveGroup(game.ID, "Game");
			User.GameList.Delete(game.ID);
		}
		RunFrames(1);
	}

	/// <summary>A game of this player (visiting) against his own team under another name, made by the game's GameManager.</summary>
	public static GameData NewGame(MatchType matchType, string opponentID, string competitionID = null)
	{
		UserData u = User;
		return AppManager.Instance.GameManager.CreateGame(matchType, u.ID, u.Name, u.RosterData, u.FranchiseRosterData, u.UpgradesOwned, u.Gameplan,
			u.ActiveUniform, u.UserProgressionData, opponentID, "Rival " + opponentID, u.RosterData, u.FranchiseRosterData, u.UpgradesOwned,
			u.Gameplan, u.ActiveUniform, u.UserProgressionData, competitionID);
	}

	/// <summary>A game of this player (visiting) against the first playoff team (of that division, when given), made by the game's GameManager.</summary>
	public static GameData NewGameAgainstAI(MatchType matchType, UserProgressionData opponentProgression = null)
	{
		UserData u = User, ai = SM.Configuration.PlayoffRosters.getByRank(0);
		return AppManager.Instance.GameManager.CreateGame(matchType, u.ID, u.Name, u.RosterData, null, u.UpgradesOwned, u.Gameplan, u.ActiveUniform,
			u.UserProgressionData, ai.ID, ai.Name, ai.RosterData, null, ai.UpgradesOwned, ai.Gameplan, ai.ActiveUniform, opponentProgression ?? ai.UserProgressionData);
	}

	/// <summary>A new simulated ("bonus") game, full or short, against a built-in opponent, created on the server by the game.</summary>
	public static GameData NewSimGame(bool full = true)
	{
		Boot();
		return Answer<StartGameParams>(done => SM.StartSimGame(full, done)).GameData;
	}

	/// <summary>A new game against the second player, made by the game's nickname match (the user visits, the opponent is invited).</summary>
	public static GameData NewFriendGame()
	{
		SecondPlayer();
		return Answer<StartGameParams>(done => SM.NicknameMatch(SecondName, done)).GameData;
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

	/// <summary>Runs one of the game's coroutines on AppManager, as its callers do, until it ends.</summary>
	public static void RunToEnd(System.Collections.IEnumerator routine)
	{
		bool done = false;
		AppManager.Instance.StartCoroutine(Then(routine, () => done = true));
		RunUntil(() => done);
	}

	static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	/// <summary>The booted game with the network popups of the menu scene, which the storage manager's calls show.</summary>
	public static void Popups()
	{
		Boot();
		if (NetworkPopupsManager.Instance == null)
		{
			Scene.Create<NetworkPopupsManager>("NetworkPopupsManager");
		}
	}

	/// <summary>
	/// Runs what reboots the game (AppManager.Reboot or a caller of it) until the player is loaded again. The menu
	/// the boot asks for at its end holds only the network popups: the shell takes seconds to build, and OpenMenu
	/// builds it again for the tests that need it.
	/// </summary>
	public static void Reboot(Action reboot = null)
	{
		EngineHost.RegisterScene(Loading.MENU_SCENE, () => Scene.Create<NetworkPopupsManager>("NetworkPopupsManager"));
		(reboot ?? AppManager.Instance.Reboot)();
		RunUntil(() => Application.loadedLevelName == Loading.MENU_SCENE && SM.State == StorageManagerState.Ready);
	}

	public const string SecondDevice = "second-device";
	/// <summary>The server client's device id: the stand-in's own field, as the game has no way to play another device.</summary>
	static readonly FieldInfo ClientDevice = typeof(Telbeto).GetField("deviceId", BindingFlags.NonPublic | BindingFlags.Instance);
	static string homeDevice;
	public static string SecondId, SecondName, SecondEmail;

	/// <summary>Plays the game on that device (null: the home device): the client logs out, takes the device's id, and the game reboots and logs its player in.</summary>
	public static void UseDevice(string device)
	{
		Boot();
		homeDevice = homeDevice ?? (string)ClientDevice.GetValue(Telbeto.Instance);
		ClientDevice.SetValue(Telbeto.Instance, device ?? homeDevice);
		Telbeto.Instance.Logout(null);
		Reboot();
	}

	/// <summary>Makes, once, a second player: a new guest of the game on the second device, with an email account; the home player is back afterwards.</summary>
	public static void SecondPlayer()
	{
		Popups();
		if (SecondId != null)
		{
			return;
		}
		UseDevice(SecondDevice);
		SecondId = User.ID;
		SecondName = User.Name;
		SecondEmail = "second" + SecondId + "@mail.test";
		SM.RegisterEmailPlayer(SecondEmail, "second", ok => { });
		RunUntil(() => Telbeto.Instance.loginType == LoginType.EMAIL && SM.State == StorageManagerState.Ready);
		UseDevice(null);
	}

	// Other players put straight on the server stand-in (through its own server object, as another device would),
	// for the leagues, which start only when full, and the boards.
	static readonly Assembly ServerAssembly = typeof(Telbeto).Assembly;
	static object Server { get { return ServerAssembly.GetType("zenmetor.Telbeto.TelbetoServer").GetField("Shared").GetValue(null); } }

	static object ServerCall(string method, params object[] args)
	{
		return Server.GetType().GetMethod(method).Invoke(Server, args);
	}

	/// <summary>The player of another device, with this player's saved team (its attributes) as his own and, when given, that nickname; returns his ID.</summary>
	public static string OtherPlayer(string device, string nickName = null)
	{
		object other = ServerCall("DevicePlayer", device);
		Dictionary<string, object> attributes = (Dictionary<string, object>)other.GetType().GetField("Attributes").GetValue(other);
		foreach (KeyValuePair<string, object> a in (Dictionary<string, object>)other.GetType().GetField("Attributes").GetValue(ServerCall("Player", User.ID)))
		{
			attributes[a.Key] = a.Value;
		}
		if (nickName != null)
		{
			other.GetType().GetField("NickName").SetValue(other, nickName);
		}
		return (string)other.GetType().GetField("Id").GetValue(other);
	}

	/// <summary>Sends a custom game-server request as another player; true when the server accepted it.</summary>
	public static bool SendAs(string playerId, BaseRequest request)
	{
		CustomGameServerMessageResponse response = new CustomGameServerMessageResponse();
		ServerAssembly.GetType("zenmetor.Telbeto.CustomGameServer").GetMethod("Handle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Invoke(null, new object[] { Server, ServerCall("Player", playerId), JSON.Encode(request), response });
		return response.status == Status.SUCCESS;
	}

	/// <summary>Adds to a player's entry on a leaderboard of the server stand-in (for boards of past days, which the game only reads).</summary>
	public static void AddToBoard(string board, string playerId, long value)
	{
		ServerCall("AddToLeaderboard", board, playerId, value);
	}
}
