using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using zenmetor.Telbeto;

/// <summary>
/// For the match tests (creating, loading, saving and ending a game): the game scene as far as its flow of turns
/// and dialogs goes (GameplayManager, HUDController, the network popups, the editor's references filled by
/// Scene; the field of fielders, ball and runners is there but switched off, as these flows never pitch), games
/// made through the game's own create paths, what the server holds, and a second player on another device.
/// </summary>
public static partial class Game
{
	/// <summary>Makes the game the active one, loads the game scene and runs frames until it has entered its first state.</summary>
	public static GameplayManager PlayGame1(GameData game)
	{
		Boot();
		AppManager.Instance.ActiveGame = game;
		RegisterGameScene1();
		Loading.LoadGameplay();
		RunUntil(() => GameplayManager.Instance != null && !GameplayManager.Instance.IsLoading());
		return GameplayManager.Instance;
	}

	/// <summary>Registers the game scene's builder; the game loads the scene itself (Loading.LoadGameplay).</summary>
	public static void RegisterGameScene1()
	{
		EngineHost.RegisterScene(Loading.GAMEPLAY_SCENE, () =>
		{
			Scene.Create<NetworkPopupsManager>("NetworkPopupsManager");
			Scene.Create<HUDController>("HUDController");
			GameObject go = new GameObject("GameplayManager");
			go.SetActive(false);
			GameplayManager gameplay = go.AddComponent<GameplayManager>();
			Scene.Fill(gameplay, 3);
			gameplay.fieldingManager.gameObject.SetActive(false);
			go.SetActive(true);
		});
	}

	/// <summary>The dialog of that type the game has open, or null.</summary>
	public static T Dialog1<T>() where T : MonoBehaviour
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(d => d.gameObject.activeInHierarchy);
	}

	/// <summary>Closes the open dialog of that type as its button does, then runs a frame.</summary>
	public static void Close1<T>() where T : UIDialog
	{
		T dialog = Dialog1<T>();
		Xunit.Assert.True(dialog != null, typeof(T).Name + " is not open");
		dialog.Close();
		RunFrames(1);
	}

	/// <summary>A new simulated ("bonus") game against a built-in opponent, created on the server by the game.</summary>
	public static GameData NewSimGame1()
	{
		Boot();
		StartGameParams started = null;
		SM.StartSimGame(true, p => started = p);
		RunUntil(() => started != null);
		return started.GameData;
	}

	/// <summary>A new game against the second player, made by the game's nickname match (the user visits, the opponent is invited).</summary>
	public static GameData NewFriendGame1()
	{
		string nickname = OtherPlayer1().playerInfo.nickName;
		Popups1();
		StartGameParams started = null;
		SM.NicknameMatch(nickname, p => started = p);
		RunUntil(() => started != null);
		return started.GameData;
	}

	/// <summary>The network popups the menu holds, for the server requests started from the menu, when no scene has them.</summary>
	public static void Popups1()
	{
		if (NetworkPopupsManager.Instance == null)
		{
			Scene.Create<NetworkPopupsManager>("NetworkPopupsManager");
		}
	}

	/// <summary>The game groups the user is in: name, then the game's metadata.</summary>
	public static Dictionary<string, GameMetaData> MyGames1()
	{
		List<GroupSummary> groups = null;
		Telbeto.Instance.GetMyGroups("Game", m => groups = m.response.groups);
		RunUntil(() => groups != null);
		return groups.ToDictionary(g => g.name, g => Serializable<GameMetaData>.FromXML(DataCompression.DecompressString(
			(byte[])g.attributes.Single(a => a.name == ETelbeToGroupAttributeKey.GameMetaDataCompressed.ToString()).value)));
	}

	/// <summary>What the server holds for the game's group, as the game reads it back (the game data decompressed).</summary>
	public static Dictionary<string, object> GameGroup1(string gameId)
	{
		List<GroupAttribute> attributes = null;
		Telbeto.Instance.GetGroupAttributes(gameId, "Game", null, m => attributes = m.response.attributes ?? new List<GroupAttribute>());
		RunUntil(() => attributes != null);
		return attributes.ToDictionary(a => a.name, a => a.value is byte[] ? DataCompression.DecompressString((byte[])a.value) : a.value);
	}

	/// <summary>The player attribute as saved on the server.</summary>
	public static T Saved1<T>(ETelbeToPlayerAttributeKey key) where T : Serializable<T>
	{
		List<PlayerAttribute> saved = null;
		Telbeto.Instance.GetAttributes(User.ID, new List<string> { key.ToString() }, m => saved = m.response.attributes);
		RunUntil(() => saved != null);
		return Serializable<T>.FromXML((string)saved.Single().value);
	}

	static Telbeto otherDevice1;

	/// <summary>
	/// A second player, logged in as a guest on another device (a second SDK client on the same server), with a
	/// default roster and a uniform saved; its client's replies arrive when the test calls its Think().
	/// </summary>
	public static Telbeto OtherPlayer1()
	{
		Boot();
		if (otherDevice1 != null)
		{
			return otherDevice1;
		}
		Telbeto other = (Telbeto)Activator.CreateInstance(typeof(Telbeto), true);
		other.InitTelbeto(Config.GameID, null, null, null, null, Endpoint.PROD, 0, "test", false, false);
		bool done = false;
		other.Login(ok => done = ok);
		RunUntil(() => { other.Think(); return done; });
		done = false;
		other.SetAttributes(other.playerInfo.playerId, new List<PlayerAttribute>
		{
			new PlayerAttribute { name = ETelbeToPlayerAttributeKey.Roster.ToString(), value = SM.Configuration.DefaultRosters.Rosters[0].ToXML() },
			new PlayerAttribute { name = ETelbeToPlayerAttributeKey.ActiveUniformID.ToString(), value = User.ActiveUniformID },
		}, m => done = true);
		RunUntil(() => { other.Think(); return done; });
		return otherDevice1 = other;
	}
}
