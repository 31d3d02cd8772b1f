using System.Linq;
using UnityEngine;

/// <summary>
/// The game scene ("Gameplay", which Loading.LoadGameplay asks for) as the editor would have built it:
/// the HUD, the network popups, and GameplayManager with its editor references (the field with its nine
/// fielders, the sim, the camera, the crowd audio) filled by Scene.
/// </summary>
public static partial class Game
{
	/// <summary>Registers the game scene's builder; Loading.LoadGameplay then builds it.</summary>
	public static void RegisterGameplayScene()
	{
		PlayerOutfitManager outfits = AppManager.Instance.OutfitManager;
		if (outfits.bodyTypePrefabs == null)
		{
			// The Boot scene's outfit manager holds one body model prefab per body type.
			GameObject holder = new GameObject("BodyTypes");
			holder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(holder);
			outfits.bodyTypePrefabs = System.Enum.GetNames(typeof(EBodyType)).Select(name =>
			{
				GameObject model = new GameObject(name);
				model.transform.parent = holder.transform;
				PlayerModelInfo info = model.AddComponent<PlayerModelInfo>();
				info.Animator = model.AddComponent<Animator>();
				info.LeftWrist = Child(model, "LeftWrist").transform;
				info.RightWrist = Child(model, "RightWrist").transform;
				info.HatAttachPoint = Child(model, "Hat").transform;
				info.MirrorTransform = Child(model, "Mirror").transform;
				return model;
			}).ToArray();
		}
		EngineHost.RegisterScene(Loading.GAMEPLAY_SCENE, () =>
		{
			Scene.Create<NetworkPopupsManager>("NetworkPopupsManager");
			Scene.Create<HUDController>("HUDController");
			GameObject go = new GameObject("GameplayManager");
			go.SetActive(false);
			GameplayManager gameplay = go.AddComponent<GameplayManager>();
			Scene.Fill(gameplay, 3);
			FieldingManager field = gameplay.fieldingManager;
			field.Ball.gameObject.AddComponent<Rigidbody>();
			field.Ball.Shadow.gameObject.AddComponent<Rigidbody>();
			// The batter's bats, one per EHandedness (a switch hitter's is never used), each swinging a half
			// turn in 0.3 s through the line across the plate.
			field.Batter.batModel.AddComponent<Rigidbody>();
			field.Batter.batters = new[] { -45f, 315f, -45f }.Select(start =>
			{
				GameObject root = Child(field.Batter.gameObject, "Bat");
				Bat bat = root.AddComponent<Bat>();
				bat.startAngle = start;
				bat.endAngle = start + (start < 0f ? 180f : -180f);
				bat.swingTime = 0.3f;
				bat.angleCurve = new AnimationCurve();
				bat.angleCurve.AddKey(0f, 0f);
				bat.angleCurve.AddKey(1f, 1f);
				return new Batter.BatterData { root = root, bat = bat };
			}).ToArray();
			// The pitcher lets go of the ball 6 ft over the rubber, from either hand; the 5 by 5 pitch targets
			// span 5 by 5 ft over the plate, facing the mound.
			field.Pitcher.releasePoints = field.Pitcher.releasePointsWindup = new[] { 1f, -1f, 1f }.Select(x =>
			{
				Transform point = Child(field.Pitcher.gameObject, "Release").transform;
				point.localPosition = new Vector3(0f, 6f, 0f);
				return new Pitcher.ReleasePointData { releasePoint = point, xMultiplier = x };
			}).ToArray();
			TargetBox zone = gameplay.baseballSim.targetBox;
			zone.width = 5f;
			zone.height = 5f;
			zone.transform.position = new Vector3(0f, 2.5f, 0f);
			zone.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
			for (int i = 1; i < field.Fielders.Length; i++)
			{
				GameObject fielder = new GameObject("Fielder" + i);
				fielder.transform.parent = field.transform;
				field.Fielders[i] = fielder.AddComponent<Player>();
				Scene.Fill(field.Fielders[i], 2);
			}
			go.SetActive(true);
			// The between-innings dialog has its exit and resign buttons in its top corners.
			GameObject startOfInning = HUDController.Instance.dialogStartOfInningPrefab;
			if (startOfInning.transform.FindChild("TopRightAnchor") == null)
			{
				Child(Child(startOfInning, "TopRightAnchor"), "Exit").AddComponent<BoxCollider>();
				Child(Child(startOfInning, "TopLeftAnchor"), "Resign").AddComponent<BoxCollider>();
			}
		});
	}

	/// <summary>Plays the game: sets it active and loads the game scene as the menu does, runs until Start chose the first state.</summary>
	public static GameplayManager PlayGame(GameData game)
	{
		Boot();
		RegisterGameplayScene();
		AppManager.Instance.ActiveGame = game;
		GameplayManager previous = GameplayManager.Instance;
		Loading.LoadGameplay();
		RunUntil(() => GameplayManager.Instance != null && GameplayManager.Instance != previous && !GameplayManager.Instance.IsLoading());
		return GameplayManager.Instance;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Starts a full sim game against a random opponent (what ShellManager.StartFullSimGame asks of the storage
	/// manager), loads it as ShellManager.LoadGameForGameplay does, picks the full length and, unless asked to
	/// keep them, passes the pre-game offers a seasoned player gets (ice wrap, matchup); returns the game.
	/// The menu scene is left out: it adds nothing here and its frames are slow.
	/// </summary>
	public static GameData PlayFullSimGame(bool keepPreGameOffers = false)
	{
		GameData game = NewSimGame();
		RegisterGameplayScene();
		GameplayManager previous = GameplayManager.Instance;
		SM.LoadActiveGame(game.ToMetaData(), success => Loading.LoadGameplay());
		RunUntil(() => GameplayManager.Instance != null && GameplayManager.Instance != previous && !GameplayManager.Instance.IsLoading());
		Dialog<DialogChooseGameLength>().ChoiceFullAction();
		if (!keepPreGameOffers)
		{
			PassPreGameOffers();
		}
		return AppManager.Instance.ActiveGame;
	}

	/// <summary>Plays the game to its end: the visitors' halves simulate on their own; at each of the user's halves he presses autoplay.</summary>
	public static void AutoplayToTheEnd(GameData game)
	{
		RunUntil(() =>
		{
			DialogStartOfInning startOfInning = Dialog<DialogStartOfInning>();
			if (startOfInning != null && startOfInning.AutoplayButton.activeSelf)
			{
				startOfInning.Autoplay();
			}
			return game.Complete;
		}, 2000);
	}

	/// <summary>A full sim game played to the start of the user's first half (its popup up, the visitors' half simulated); the game waits there.</summary>
	public static GameData AtTheUsersFirstHalf()
	{
		GameData game = PlayFullSimGame();
		RunUntil(() => Dialog<DialogStartOfInning>() != null);
		return game;
	}

	/// <summary>
	/// From now on each of the user's half-innings (GameplayManager's state 6, which shows him the pitcher he
	/// faces) starts from the same draws, whatever was drawn before.
	/// </summary>
	public static void SeedUsersHalves(GameplayManager gameplay, int seed)
	{
		gameplay.OnStateChange += (state, previous) =>
		{
			if (state == 6)
			{
				EngineHost.Seed(seed);
			}
		};
	}

	/// <summary>Declines the ice wrap and closes the matchup a seasoned player (27 innings) is shown before his first turn.</summary>
	public static void PassPreGameOffers()
	{
		if (Dialog<DialogFirstTurn>() != null)
		{
			Dialog<DialogFirstTurn>().Choice2Action();
		}
		if (Dialog<DialogMatchUp>() != null)
		{
			Dialog<DialogMatchUp>().OKAction();
		}
	}
}
