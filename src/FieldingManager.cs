using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The field and the players on it. Home plate is at the origin and units are feet: the first base
/// line runs along +x and the third base line along +z, so fair territory is x > 0 and z > 0 and a
/// hit angle of 0 points down the first base line, 90 down the third base line. Bases are 90 ft
/// apart. BaseballSim decides what happens on a play and which fielders take part (through the
/// static Set* calls before the ball is launched); this class moves the fielders, runners and ball
/// to act it out, and GameplayManager follows the flags the players set when they catch, throw or
/// reach a base.
///
/// Base indices: 0 is home, 1 to 3 the bases, and 4 home again for a runner coming round.
/// Fielder indices: 0 pitcher, 1 catcher, 2 first, 3 second, 4 third, 5 short, 6 left, 7 center,
/// 8 right.
/// </summary>
public class FieldingManager : MonoBehaviour
{
	public enum DefenseType
	{
		Straightaway,
		InfieldNormal,
		InfieldIn,
		DoublePlayDepth,
		ShiftForLefty,
		ShiftForRighty,
	}

	#region Field geometry
	public const float BASE_DISTANCE = 90f;
	public const float WALL_HEIGHT = 10f;
	// A real mound is 10 inches high, flat within 2.5 ft of its centre and sloping to the field
	// level 9 ft out; its centre is 59 ft from home.
	private const float MOUND_HEIGHT = 10f / 12f;
	private const float MOUND_FLAT_RADIUS = 2.5f;
	private const float MOUND_RADIUS = 9f;

	private static readonly Vector3 HOME = Vector3.zero;
	private static readonly Vector3 FIRST = new Vector3(BASE_DISTANCE, 0f, 0f);
	private static readonly Vector3 SECOND = new Vector3(BASE_DISTANCE, 0f, BASE_DISTANCE);
	private static readonly Vector3 THIRD = new Vector3(0f, 0f, BASE_DISTANCE);
	private static readonly Vector3 MOUND_CENTER = new Vector3(41.72f, 0f, 41.72f);

	public static Vector3 PitchingRubberPos = new Vector3(42.78f, 0f, 42.78f);
	public static Vector3[] BasePositions = new Vector3[] { HOME, FIRST, SECOND, THIRD, HOME };
	public static Vector3[] RunnerBasePositions = new Vector3[] { HOME, FIRST, SECOND, THIRD, HOME };
	// Fielders take throws 2 ft inside the bag, toward the mound.
	public static Vector3[] FielderBasePositions = new Vector3[] {
		new Vector3(1.4f, 0f, 1.4f), new Vector3(88.6f, 0f, 1.4f), new Vector3(88.6f, 0f, 88.6f), new Vector3(1.4f, 0f, 88.6f), new Vector3(1.4f, 0f, 1.4f) };
	// A fielder tagging at a base faces the base the runner comes from (home is faced from third).
	public static Vector3[] TagFacingPositions = new Vector3[] { THIRD, HOME, FIRST, SECOND, THIRD };
	// Runners' lead-offs, along the path to the next base; third's is in foul ground.
	public static Vector3[] LeadingPositions = new Vector3[] { HOME, new Vector3(90f, 0f, 10f), new Vector3(76f, 0f, 92f), new Vector3(-3f, 0f, 80f) };
	// A few steps off the previous base toward the target base.
	public static Vector3[] ALittleBitTowardBase = new Vector3[] { HOME, new Vector3(15f, 0f, 0f), new Vector3(90f, 0f, 15f), new Vector3(75f, 0f, 90f), new Vector3(0f, 0f, 15f) };
	// Batter's boxes: a right-handed batter stands on the third base side of the plate.
	public static Vector3 BatterRightHandedPosition = new Vector3(-2.1f, 0f, 2.1f);
	public static Vector3 BatterLeftHandedPosition = new Vector3(2.1f, 0f, -2.1f);
	public static Vector3 v3FieldingTeamBenchLocation = new Vector3(70f, 0f, -30f);
	public static Vector3 v3BattingTeamBenchLocation = new Vector3(-30f, 0f, 70f);

	// Rounding a base: for target base t, points Start_Index[t]..End_Index[t] are a swing-out
	// point 3/4 of the way along the base line, 6 ft outside it, and then the bag.
	public static Vector3[] BaseRunningTrajectory = BuildBaseRunningTrajectory();
	public static int[] Base_Running_Start_Index = new int[] { 0, 0, 2, 4, 6 };
	public static int[] Base_Running_End_Index = new int[] { 0, 1, 3, 5, 7 };

	// Outfield fence (fair territory) from the right field pole to the left field pole, then the
	// foul-ground walls and the backstop, as a closed outline on the ground.
	private static readonly Vector2[] WallOutline = BuildWallOutline();
	#endregion

	#region Play set-up chosen by BaseballSim before the ball is launched
	/// <summary>
	/// Whether each base has a runner standing on it; runners set it when they reach a base.
	/// </summary>
	public static bool[] currentManOnBase = new bool[5];

	public static int iPrimaryFielderForGrounder = -1;
	public static Vector3 v3FielderDirectionForHardGrounder = Vector3.right;
	public static Vector3 v3InfielderDirectionForFeigningCatch = Vector3.right;
	public static bool bSingleIsAGrounder = false;
	private static bool bGroundBallIsHitHard = false;
	private static int iInfielderFeigningAtSingle = -1;
	private static float fInfielderFeignTime = 0f;
	private static int iInfielderTryingToCatchSingle = -1;
	private static int iFielderPursuingHit = -1;
	private static int iSecondaryFielderPursuingHit = -1;

	public static void SetFielderForGroundBall(int iFielder)
	{
		iPrimaryFielderForGrounder = iFielder;
	}

	/// <summary>
	/// A fielder charges a hard grounder sideways, across the line from home to where he stands.
	/// </summary>
	public static void SetFielderDirectionForHardGrounder(Vector3 v3FielderLocation)
	{
		v3FielderDirectionForHardGrounder = Vector3.Cross(Vector3.up, FlatNormal(v3FielderLocation));
	}

	/// <summary>
	/// An infielder feigning at a single heads back and across, half sideways and half outward.
	/// </summary>
	public static void SetFielderDirectionForInfielderFeigningCatch(Vector3 v3FielderLocation)
	{
		Vector3 outward = FlatNormal(v3FielderLocation);
		v3InfielderDirectionForFeigningCatch = (outward + Vector3.Cross(Vector3.up, outward)).normalized;
	}

	public static void SetGroundBallIsHitHard(bool bHard)
	{
		bGroundBallIsHitHard = bHard;
	}

	public static void SetSingleTypeIsGrounder(bool bGrounder)
	{
		bSingleIsAGrounder = bGrounder;
	}

	public static void SetInfielderToFeignAtOutfieldSingle(int iFielder, float fTime)
	{
		iInfielderFeigningAtSingle = iFielder;
		fInfielderFeignTime = fTime;
	}

	public static void SetInfielderForTryingToCatchOutfieldSingle(int iFielder)
	{
		iInfielderTryingToCatchSingle = iFielder;
	}

	public static void SetFielderToPursueHomeRunOrExtraBaseHit(int iFielder)
	{
		iFielderPursuingHit = iFielder;
	}

	public static void SetSecondaryFielderToPursueHomeRunOrExtraBaseHit(int iFielder)
	{
		iSecondaryFielderPursuingHit = iFielder;
	}
	#endregion

	#region Scene objects (set in the editor)
	public Ball Ball;
	public Pitcher Pitcher;
	public Batter Batter;
	public Runner FirstBaseRunner;
	public Runner SecondBaseRunner;
	public Runner ThirdBaseRunner;
	/// <summary>
	/// Indexed by fielder number; entry 0 is the pitcher.
	/// </summary>
	public Player[] Fielders = new Player[9];
	#endregion

	public DefenseType defenseTypeInfield = DefenseType.InfieldNormal;
	public DefenseType defenseTypeOutfield = DefenseType.Straightaway;

	private Vector3[] initialLocations = new Vector3[9];
	private bool[] runnerActive = new bool[4];
	private bool bFirstBasemanHoldingRunner = false;

	/// <summary>
	/// Every player on the field gets his body models here: a player's model (ModelInfo) is not kept by
	/// the scene but set at run time, and Reset dresses each as the one he plays.
	/// </summary>
	void Awake()
	{
		if (Fielders[0] == null)
		{
			Fielders[0] = Pitcher;
		}
		for (int i = 0; i < Fielders.Length; i++)
		{
			if (Fielders[i] != null)
			{
				Fielders[i].iFieldingIndex = i;
				AppManager.Instance.OutfitManager.Dress(Fielders[i], null, null);
			}
		}
		AppManager.Instance.OutfitManager.Dress(Batter, null, null);
		AppManager.Instance.OutfitManager.Dress(FirstBaseRunner, null, null);
		AppManager.Instance.OutfitManager.Dress(SecondBaseRunner, null, null);
		AppManager.Instance.OutfitManager.Dress(ThirdBaseRunner, null, null);
	}

	/// <summary>
	/// Sets the scene up for the next pitch from the active game: the fielding team in its
	/// defensive positions, the batter at the plate, runners on their bases and the ball in the
	/// pitcher's hand. It also clears what BaseballSim set for the previous play.
	/// </summary>
	public void Reset()
	{
		GameData game = AppManager.Instance.ActiveGame;
		PlayerDataList players = AppManager.Instance.StorageManager.PlayerDataList;
		BaseballSim sim = GameplayManager.Instance.baseballSim;

		iPrimaryFielderForGrounder = -1;
		bSingleIsAGrounder = false;
		bGroundBallIsHitHard = false;
		iInfielderFeigningAtSingle = -1;
		iInfielderTryingToCatchSingle = -1;
		iFielderPursuingHit = -1;
		iSecondaryFielderPursuingHit = -1;
		Runner.bBallCaught = false;
		Runner.bBallDroppedIn = false;

		defenseTypeInfield = sim.GetDefenseTypeForCurrentSituationAndBatter(true);
		defenseTypeOutfield = sim.GetDefenseTypeForCurrentSituationAndBatter(false);
		bFirstBasemanHoldingRunner = sim.GetShouldFirstBasemanPlayOnTheBaseToHoldARunner(defenseTypeInfield);

		TeamData fieldingTeam = game.PitchingTeam;
		RosterData roster = fieldingTeam.RosterData;
		string[] fielderIDs = new string[] { fieldingTeam.Pitcher, roster.Catcher, roster.FirstBase, roster.SecondBase, roster.ThirdBase,
			roster.Shortstop, roster.LeftField, roster.CenterField, roster.RightField };
		for (int i = 0; i < Fielders.Length; i++)
		{
			AppManager.Instance.OutfitManager.Dress(Fielders[i], players.getByID(fielderIDs[i]), game.PitchingTeamUniform);
			initialLocations[i] = GetDefensivePosition(i);
			Fielders[i].InitPosition(initialLocations[i]);
			Fielders[i].SetFacing(Player.FacingState.FaceHomePlate, 0f);
			sim.InitAngleAndDistanceFromHomeToFielder(i, initialLocations[i]);
		}

		PlayerData batterData = game.BatterData;
		AppManager.Instance.OutfitManager.Dress(Batter, batterData, game.BattingTeamUniform);
		EHandedness hand = batterData.Handedness;
		if (hand == EHandedness.Both)
		{
			// Switch hitters bat from the side opposite the pitcher's throwing hand.
			hand = (Pitcher.Handedness == EHandedness.Left) ? EHandedness.Right : EHandedness.Left;
		}
		Batter.SetHandedness(hand);
		Batter.InitPosition(0);
		Batter.SetFacing(Player.FacingState.FacePitchingRubber, 0f);

		for (int iBase = 1; iBase <= 3; iBase++)
		{
			Runner runner = GetRunnerFromBase(iBase);
			bool bOnBase = game.ManOnBase(iBase);
			currentManOnBase[iBase] = bOnBase;
			runnerActive[iBase] = false;
			runner.gameObject.SetActive(bOnBase);
			if (bOnBase)
			{
				AppManager.Instance.OutfitManager.Dress(runner, iBase == 1 ? game.PlayerOnFirstData : (iBase == 2 ? game.PlayerOnSecondData : game.PlayerOnThirdData), game.BattingTeamUniform);
				runner.InitPosition(iBase);
				runner.SetFacing(Player.FacingState.FacePitchingRubber, 0f);
			}
		}
		currentManOnBase[0] = false;
		currentManOnBase[4] = false;
		runnerActive[0] = false;

		Ball.InitPosition(PitchingRubberPos);
		Pitcher.ForceBallToPlayer(Ball);
	}

	/// <summary>
	/// Where fielder i stands for the current defense. Normal depth: first and third 10-15 ft off
	/// the lines behind the bags, the middle infielders about 150 ft out either side of second,
	/// outfielders 290-310 ft out.
	/// </summary>
	private Vector3 GetDefensivePosition(int i)
	{
		Vector3 pos;
		switch (i)
		{
		case 0: return PitchingRubberPos;
		case 1: return new Vector3(-3.5f, 0f, -3.5f);
		case 2: pos = new Vector3(100f, 0f, 15f); break;
		case 3: pos = new Vector3(130f, 0f, 70f); break;
		case 4: pos = new Vector3(15f, 0f, 100f); break;
		case 5: pos = new Vector3(70f, 0f, 130f); break;
		case 6: pos = new Vector3(99f, 0f, 272f); break;
		case 7: pos = new Vector3(219f, 0f, 219f); break;
		default: pos = new Vector3(272f, 0f, 99f); break;
		}

		if (i <= 5)
		{
			switch (defenseTypeInfield)
			{
			case DefenseType.InfieldIn:
				pos *= (i == 3 || i == 5) ? 0.7f : 0.85f;
				break;
			case DefenseType.DoublePlayDepth:
				if (i == 3 || i == 5)
				{
					// Shaded 15 ft toward second and 10 ft in.
					pos = (pos + (SECOND - pos).normalized * 15f) * 0.93f;
				}
				break;
			case DefenseType.ShiftForLefty:
				// The left side is left to the third baseman, playing short; the shortstop moves
				// just to the right of second and the second baseman into shallow right.
				if (i == 4) { pos = new Vector3(70f, 0f, 130f); }
				else if (i == 5) { pos = new Vector3(110f, 0f, 100f); }
				else if (i == 3) { pos = new Vector3(160f, 0f, 45f); }
				break;
			case DefenseType.ShiftForRighty:
				if (i == 2) { pos = new Vector3(130f, 0f, 70f); }
				else if (i == 3) { pos = new Vector3(100f, 0f, 110f); }
				else if (i == 5) { pos = new Vector3(45f, 0f, 160f); }
				break;
			}
			if (i == 2 && bFirstBasemanHoldingRunner)
			{
				pos = new Vector3(88f, 0f, 3f);
			}
		}
		else
		{
			if (defenseTypeOutfield == DefenseType.InfieldIn)
			{
				pos *= 0.88f;
			}
			else if (defenseTypeOutfield == DefenseType.ShiftForLefty)
			{
				pos = Quaternion.Euler(0f, 10f, 0f) * pos;
			}
			else if (defenseTypeOutfield == DefenseType.ShiftForRighty)
			{
				pos = Quaternion.Euler(0f, -10f, 0f) * pos;
			}
		}
		return pos;
	}

	#region Field queries
	/// <summary>
	/// Height of the field surface: flat everywhere but on the pitcher's mound.
	/// </summary>
	public static float GetFieldY(Vector3 position)
	{
		Vector3 delta = position - MOUND_CENTER;
		delta.y = 0f;
		float distance = delta.magnitude;
		if (distance >= MOUND_RADIUS)
		{
			return 0f;
		}
		if (distance <= MOUND_FLAT_RADIUS)
		{
			return MOUND_HEIGHT;
		}
		return MOUND_HEIGHT * (MOUND_RADIUS - distance) / (MOUND_RADIUS - MOUND_FLAT_RADIUS);
	}

	/// <summary>
	/// The wall (x, z) in the direction of the hit angle, with the wall's height in y.
	/// </summary>
	public Vector3 GetWallPosAndHeight(float fHitAngle)
	{
		Vector3 direction = Quaternion.Euler(0f, -fHitAngle, 0f) * Vector3.right;
		Vector3 wall = GetWallPosFromPlayerPosition(Vector3.zero, direction);
		wall.y = WALL_HEIGHT;
		return wall;
	}

	/// <summary>
	/// The first point of the wall reached going from origin along direction (y is ignored, the
	/// result is on the ground). A zero direction gives the origin.
	/// </summary>
	public static Vector3 GetWallPosFromPlayerPosition(Vector3 origin, Vector3 direction)
	{
		Vector2 o = new Vector2(origin.x, origin.z);
		Vector2 d = new Vector2(direction.x, direction.z);
		if (d.sqrMagnitude < 0.000001f)
		{
			return new Vector3(origin.x, 0f, origin.z);
		}
		d = d / d.magnitude;
		float fBest = float.MaxValue;
		for (int i = 0; i < WallOutline.Length; i++)
		{
			Vector2 a = WallOutline[i];
			Vector2 e = WallOutline[(i + 1) % WallOutline.Length] - a;
			float denominator = d.x * e.y - d.y * e.x;
			if (Mathf.Abs(denominator) < 0.000001f)
			{
				continue;
			}
			Vector2 ao = a - o;
			float t = (ao.x * e.y - ao.y * e.x) / denominator;
			float s = (ao.x * d.y - ao.y * d.x) / denominator;
			if (t >= 0f && s >= 0f && s <= 1f && t < fBest)
			{
				fBest = t;
			}
		}
		if (fBest == float.MaxValue)
		{
			return new Vector3(origin.x, 0f, origin.z);
		}
		return new Vector3(o.x + d.x * fBest, 0f, o.y + d.y * fBest);
	}

	/// <summary>
	/// Whether the runner who started the play on that base (0 is the batter) was sent running.
	/// </summary>
	public bool IsRunnerActiveFromBase(int iBase)
	{
		return runnerActive[iBase];
	}

	private static Vector3 FlatNormal(Vector3 v)
	{
		v.y = 0f;
		return (v.sqrMagnitude > 0.000001f) ? v.normalized : Vector3.right;
	}

	private static Vector3[] BuildBaseRunningTrajectory()
	{
		Vector3[] bases = new Vector3[] { HOME, FIRST, SECOND, THIRD, HOME };
		Vector3 center = new Vector3(BASE_DISTANCE * 0.5f, 0f, BASE_DISTANCE * 0.5f);
		Vector3[] points = new Vector3[8];
		for (int t = 1; t <= 4; t++)
		{
			Vector3 along = Vector3.Lerp(bases[t - 1], bases[t], 0.75f);
			Vector3 midpoint = (bases[t - 1] + bases[t]) * 0.5f;
			points[2 * (t - 1)] = along + (midpoint - center).normalized * 6f;
			points[2 * (t - 1) + 1] = bases[t];
		}
		return points;
	}

	private static Vector2[] BuildWallOutline()
	{
		// Fence distances every 22.5 degrees from the right field line: 330 down the lines, 375 in
		// the alleys and 400 to center.
		float[] distances = new float[] { 330f, 375f, 400f, 375f, 330f };
		List<Vector2> outline = new List<Vector2>();
		for (int i = 0; i < distances.Length; i++)
		{
			float angle = i * 22.5f * Mathf.Deg2Rad;
			outline.Add(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * distances[i]);
		}
		outline.Add(new Vector2(-40f, 330f));
		outline.Add(new Vector2(-40f, 0f));
		outline.Add(new Vector2(-30f, -30f));
		outline.Add(new Vector2(0f, -40f));
		outline.Add(new Vector2(330f, -40f));
		return outline.ToArray();
	}
	#endregion

	#region Helpers
	/// <summary>
	/// The runner object of the player who started the play on that base (0 is the batter).
	/// </summary>
	private Runner GetRunnerFromBase(int iBase)
	{
		switch (iBase)
		{
		case 1: return FirstBaseRunner;
		case 2: return SecondBaseRunner;
		case 3: return ThirdBaseRunner;
		default: return Batter;
		}
	}

	/// <summary>
	/// The fielder who covers a base, skipping the one given (usually the one playing the ball).
	/// Second is covered by the shortstop on balls to the right side, by the second baseman
	/// otherwise.
	/// </summary>
	private int GetFielderCoveringBase(int iBase, int iExcept)
	{
		bool bRightSide = GameplayManager.Instance.baseballSim.fFinalHitAngleUsed < 45f;
		int[] order;
		switch (iBase)
		{
		case 1: order = new int[] { 2, 3, 0 }; break;
		case 2: order = bRightSide ? new int[] { 5, 3 } : new int[] { 3, 5 }; break;
		case 3: order = new int[] { 4, 5 }; break;
		default: order = new int[] { 1, 0 }; break;
		}
		for (int i = 0; i < order.Length; i++)
		{
			if (order[i] != iExcept)
			{
				return order[i];
			}
		}
		return order[order.Length - 1];
	}

	private void CoverAllBases(int iExcept)
	{
		for (int iBase = 1; iBase <= 4; iBase++)
		{
			int iFielder = GetFielderCoveringBase(iBase, iExcept);
			if (iFielder != iExcept && Fielders[iFielder].State == Player.PlayerState.Idle)
			{
				Fielders[iFielder].CoverBase(iBase, false, true);
			}
		}
	}

	private int GetNearestFielder(Vector3 spot, bool bCatcherAllowed, bool bPitcherAllowed)
	{
		spot.y = 0f;
		int iBest = -1;
		float fBest = float.MaxValue;
		for (int i = 0; i < Fielders.Length; i++)
		{
			if ((i == 1 && !bCatcherAllowed) || (i == 0 && !bPitcherAllowed))
			{
				continue;
			}
			Vector3 pos = Fielders[i].GetCurrentLocation();
			pos.y = 0f;
			float f = (pos - spot).sqrMagnitude;
			if (f < fBest)
			{
				fBest = f;
				iBest = i;
			}
		}
		return iBest;
	}

	/// <summary>
	/// Throws from fielder iFrom to the base, the covering fielder taking it there. fDelay is kept
	/// at least 0.4 s, the time of the throwing animation.
	/// </summary>
	private void ThrowToBase(int iFrom, int iBase, float fDelay, bool bBadThrow)
	{
		int iReceiver = GetFielderCoveringBase(iBase, iFrom);
		if (bBadThrow)
		{
			Fielders[iReceiver].CoverBaseAndPrepareToErrorPoorThrow(iBase, Ball);
		}
		else
		{
			Fielders[iReceiver].CoverBaseAndPrepareToCatchThrow(iBase, Ball);
		}
		Fielders[iFrom].ThrowBallToBaseAfterDelay(iBase, Player.THROW_BALL_SPEED_TYPICAL, Mathf.Max(fDelay, 0.4f), bBadThrow);
	}

	/// <summary>
	/// Delay before a throw so that it reaches the base fDeltaTime after the runner does (a
	/// negative delta beats him there). The runner is taken to run at full speed, 35 ft/s.
	/// </summary>
	private float GetThrowDelayForRunner(int iFrom, int iBase, Runner runner, float fDeltaTime, float fThrowSpeed)
	{
		float fRunnerTime = (RunnerBasePositions[iBase] - runner.GetCurrentLocation()).magnitude / Player.FAST_SPEED;
		float fThrowTime = (FielderBasePositions[iBase] - Fielders[iFrom].GetCurrentLocation()).magnitude / fThrowSpeed;
		return fRunnerTime + fDeltaTime - fThrowTime;
	}

	/// <summary>
	/// Queues a runner from base iFrom to base iTo, rounding the bases in between. A runner who
	/// scores stops counting for the play at the plate and walks to the bench.
	/// </summary>
	private void AdvanceRunner(int iFrom, int iTo, bool bFast, float fDelay)
	{
		Runner runner = GetRunnerFromBase(iFrom);
		runnerActive[iFrom] = true;
		runner.SetIdle();
		runner.QueueSetImportantFlag();
		if (fDelay > 0f)
		{
			runner.QueueDelay(fDelay);
		}
		for (int iBase = iFrom + 1; iBase <= iTo; iBase++)
		{
			if (iBase < iTo)
			{
				runner.QueueRunToBaseWithRounding(iBase, bFast, false, false);
			}
			else
			{
				runner.QueueRunToBaseWithRounding(iBase, bFast, bFast && iBase != 1, true);
			}
		}
		if (iTo == 4)
		{
			runner.QueueRemoveImportantFlag();
			runner.QueueReturnToBench();
		}
	}

	/// <summary>
	/// Each runner on base moves up by iBases, the batter by iBatterBases. With bForcedOnly, only
	/// runners forced by the batter taking first move, one base.
	/// </summary>
	private void AdvanceAllRunners(int iBatterBases, int iBases, bool bForcedOnly, bool bFast, float fDelay)
	{
		GameData game = AppManager.Instance.ActiveGame;
		bool bForced = true;
		for (int iBase = 1; iBase <= 3; iBase++)
		{
			bForced = bForced && game.ManOnBase(iBase);
			if (game.ManOnBase(iBase) && (!bForcedOnly || bForced))
			{
				AdvanceRunner(iBase, Mathf.Min(iBase + (bForcedOnly ? 1 : iBases), 4), bFast, fDelay);
			}
		}
		if (iBatterBases > 0)
		{
			AdvanceRunner(0, iBatterBases, bFast, fDelay);
		}
	}

	/// <summary>
	/// Runners take a few steps toward the next base, wait to see the ball caught, and go back.
	/// </summary>
	private void HoldRunnersOnFlyBall()
	{
		GameData game = AppManager.Instance.ActiveGame;
		for (int iBase = 1; iBase <= 3; iBase++)
		{
			if (game.ManOnBase(iBase))
			{
				Runner runner = GetRunnerFromBase(iBase);
				runnerActive[iBase] = true;
				runner.QueueGoALittleBitTowardBase(iBase + 1, false);
				runner.QueueDelayUntilBallCaught();
				runner.QueueRunToBase(iBase, false);
				runner.QueueFacePitchingRubber();
			}
		}
	}

	private bool IsGrounder(BaseballSim.EHitResult hitResult)
	{
		switch (hitResult)
		{
		case BaseballSim.EHitResult.GroundOutPossibleDP:
		case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
		case BaseballSim.EHitResult.GroundOutRunnersAdvance:
		case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
		case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
		case BaseballSim.EHitResult.SingleOnBunt:
		case BaseballSim.EHitResult.InfieldSingle:
		case BaseballSim.EHitResult.InfieldSingleInHole:
		case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
		case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
		case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
		case BaseballSim.EHitResult.FoulBunt:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// The lead runner's base (3, 2 or 1), or 0 with the bases empty.
	/// </summary>
	private int GetLeadRunnerBase()
	{
		GameData game = AppManager.Instance.ActiveGame;
		for (int iBase = 3; iBase >= 1; iBase--)
		{
			if (game.ManOnBase(iBase))
			{
				return iBase;
			}
		}
		return 0;
	}
	#endregion

	#region Pitch
	public void LaunchBall(List<Vector3> trajectory, float fTime)
	{
		Ball.Launch(trajectory, fTime);
	}

	/// <summary>
	/// Sends the hit ball along a gravity arc from start to target at the given ground speed (ft/s),
	/// bowed sideways by fCurveFactor feet at mid-flight. newDirection is the launch direction.
	/// </summary>
	public void LaunchBallAfterHit(Vector3 v3Start, Vector3 v3Target, float fSpeed, float fCurveFactor, out Vector3 newDirection)
	{
		List<Vector3> points = new List<Vector3>();
		TrajectoryManager.CalculateGravityTrajectory(points, v3Start, v3Target, fSpeed);
		float fTime = TrajectoryManager.CalculateTotalTime(v3Start, v3Target, fSpeed);
		if (fCurveFactor != 0f)
		{
			TrajectoryManager.ApplyTrajectoryOffsetCurved(points, new Vector2[] { Vector2.zero, new Vector2(fCurveFactor, 0f), Vector2.zero }, 1f);
		}
		newDirection = (points[1] - points[0]).normalized;
		Runner.bBallCaught = false;
		Runner.bBallDroppedIn = false;
		Ball.Launch(points, fTime);
	}

	public void HaveCatcherCatchPitch()
	{
		Fielders[1].ForceBallToPlayer(Ball);
	}

	public void MakePitcherHappy()
	{
		Pitcher.Celebrate();
	}

	public void MakePitcherUnhappy()
	{
		Pitcher.Sorrow();
	}

	public void MakeBatterPracticeSwing()
	{
		Batter.PlayAnimation(Batter.Handedness == EHandedness.Left ? "Base.LeftPracticeSwing" : "Base.RightPracticeSwing");
	}

	public void MakeBatterTapHome()
	{
		Batter.PlayAnimation(Batter.Handedness == EHandedness.Left ? "Base.LeftTapHome" : "Base.RightTapHome");
	}

	public void MakeBatterTapAfterPractice()
	{
		MakeBatterTapHome();
	}
	#endregion

	#region Ball in play
	/// <summary>
	/// Starts the fielders on the ball just hit, as BaseballSim set up the play: the chosen fielder
	/// goes for a grounder or single, pursuers chase a home run or extra-base hit, the nearest
	/// fielder goes for a fly; the others cover the bases.
	/// </summary>
	public void StartFieldersAfterBallHit()
	{
		BaseballSim.EHitResult hitResult = GameplayManager.Instance.baseballSim.hitResult;
		int iPrimary;
		switch (hitResult)
		{
		case BaseballSim.EHitResult.HomeRun:
		case BaseballSim.EHitResult.HomeRunWeak:
		case BaseballSim.EHitResult.Triple:
		case BaseballSim.EHitResult.Double:
		case BaseballSim.EHitResult.DoubleRunnersScore:
		case BaseballSim.EHitResult.DoubleRunnersTwoBases:
			iPrimary = iFielderPursuingHit >= 0 ? iFielderPursuingHit : GetNearestFielder(Ball.CurrentLandingPoint(0f), false, false);
			bool bHomeRun = (hitResult == BaseballSim.EHitResult.HomeRun || hitResult == BaseballSim.EHitResult.HomeRunWeak);
			if (bHomeRun)
			{
				Fielders[iPrimary].PursueHomeRun(Ball);
			}
			else
			{
				Fielders[iPrimary].PursueExtraBaseHit(Ball);
			}
			if (iSecondaryFielderPursuingHit >= 0 && iSecondaryFielderPursuingHit != iPrimary)
			{
				if (bHomeRun)
				{
					Fielders[iSecondaryFielderPursuingHit].SecondaryPursueHomeRun(Ball);
				}
				else
				{
					Fielders[iSecondaryFielderPursuingHit].SecondaryPursueExtraBaseHit(Ball);
				}
			}
			if (!bHomeRun)
			{
				// The middle infielder on the side of the ball goes out for the relay.
				Fielders[GameplayManager.Instance.baseballSim.fFinalHitAngleUsed > 45f ? 5 : 3].SetUpRelayMan(Ball, true);
			}
			break;

		case BaseballSim.EHitResult.Single:
		case BaseballSim.EHitResult.SingleRunnersOneBase:
		case BaseballSim.EHitResult.SingleRunnersTwoBases:
		case BaseballSim.EHitResult.SingleAndError:
			iPrimary = iPrimaryFielderForGrounder >= 0 ? iPrimaryFielderForGrounder : GetNearestFielder(Ball.CurrentLandingPoint(0f), false, false);
			Fielders[iPrimary].FieldSofterGrounder(Ball);
			if (iInfielderFeigningAtSingle >= 0)
			{
				Fielders[iInfielderFeigningAtSingle].InfielderFeignAtHardOutfieldSingleThenBecomeRelayMan(Ball, fInfielderFeignTime, true);
			}
			if (iInfielderTryingToCatchSingle >= 0)
			{
				Fielders[iInfielderTryingToCatchSingle].InfielderMakeItLookLikeYourCatchingOutfieldSingleThenBecomeRelayMan(Ball, 1f);
			}
			break;

		case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
		case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
		case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
			iPrimary = GetNearestFielder(Ball.CurrentLandingPoint(Player.TYPICAL_CATCH_HEIGHT), true, false);
			if (hitResult == BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall)
			{
				Fielders[iPrimary].ErrorFlyBallBadly(Ball);
			}
			else
			{
				Fielders[iPrimary].ErrorFlyBall(Ball);
			}
			break;

		case BaseballSim.EHitResult.Foul:
		case BaseballSim.EHitResult.FoulBunt:
			iPrimary = GetNearestFielder(Ball.CurrentLandingPoint(0f), true, true);
			Fielders[iPrimary].MoveALittleTowardCatchingPopup(Ball);
			break;

		default:
			if (IsGrounder(hitResult))
			{
				iPrimary = iPrimaryFielderForGrounder >= 0 ? iPrimaryFielderForGrounder : GetNearestFielder(Ball.CurrentLandingPoint(0f), true, true);
				if (hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderField)
				{
					Fielders[iPrimary].ErrorHardGrounder(Ball);
				}
				else if (bGroundBallIsHitHard)
				{
					Fielders[iPrimary].FieldHardGrounder(Ball);
				}
				else
				{
					Fielders[iPrimary].FieldSofterGrounder(Ball);
				}
			}
			else
			{
				// Fly balls, pop-ups and liners: the fielder nearest the catch spot; the pitcher
				// only takes the kinds BaseballSim allows him.
				bool bPitcherAllowed = GameplayManager.Instance.baseballSim.IsPitcherAllowedToCatchCurrentFlyBallHitType();
				iPrimary = GetNearestFielder(Ball.CurrentLandingPoint(Player.TYPICAL_CATCH_HEIGHT), true, bPitcherAllowed);
				Fielders[iPrimary].CatchBall(Ball);
				if (iPrimary >= 6)
				{
					int iBackup = (iPrimary == 7) ? (GameplayManager.Instance.baseballSim.fFinalHitAngleUsed > 45f ? 6 : 8) : 7;
					Fielders[iBackup].BackupCatchBall(Ball);
				}
			}
			break;
		}
		CoverAllBases(iPrimary);
	}

	/// <summary>
	/// Sends the batter and runners for the play BaseballSim decided: hits move everyone up by the
	/// bases of the hit, grounders force runners, fly balls hold runners (or have them tag up).
	/// </summary>
	public void StartBaserunnersAfterBallHit()
	{
		BaseballSim.EHitResult hitResult = GameplayManager.Instance.baseballSim.hitResult;
		GameData game = AppManager.Instance.ActiveGame;
		switch (hitResult)
		{
		case BaseballSim.EHitResult.HomeRun:
		case BaseballSim.EHitResult.HomeRunWeak:
			// A home run trot.
			AdvanceAllRunners(4, 4, false, false, 0f);
			break;
		case BaseballSim.EHitResult.Triple:
			AdvanceAllRunners(3, 4, false, true, 0f);
			break;
		case BaseballSim.EHitResult.DoubleRunnersScore:
			AdvanceAllRunners(2, 4, false, true, 0f);
			break;
		case BaseballSim.EHitResult.Double:
		case BaseballSim.EHitResult.DoubleRunnersTwoBases:
		case BaseballSim.EHitResult.ErrorTwoBasesOnFlyBall:
			AdvanceAllRunners(2, 2, false, true, 0f);
			break;
		case BaseballSim.EHitResult.SingleRunnersTwoBases:
			AdvanceAllRunners(1, 2, false, true, 0f);
			break;
		case BaseballSim.EHitResult.Single:
		case BaseballSim.EHitResult.SingleRunnersOneBase:
		case BaseballSim.EHitResult.SingleAndError:
		case BaseballSim.EHitResult.InfieldSingle:
		case BaseballSim.EHitResult.InfieldSingleInHole:
		case BaseballSim.EHitResult.SingleOnBunt:
		case BaseballSim.EHitResult.GroundOutRunnersAdvance:
		case BaseballSim.EHitResult.SacrificeBuntRunnersAdvance:
		case BaseballSim.EHitResult.ErrorOneBaseOnGrounderField:
		case BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow:
			AdvanceAllRunners(1, 1, false, true, 0f);
			break;
		case BaseballSim.EHitResult.GroundOutPossibleDP:
		case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
		case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
		case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
			AdvanceAllRunners(1, 1, true, true, 0f);
			break;
		case BaseballSim.EHitResult.ErrorOneBaseOnFlyBall:
		case BaseballSim.EHitResult.ErrorOneBaseOnPopUp:
			// Runners wait halfway for the ball to drop before going.
			for (int iBase = 3; iBase >= 1; iBase--)
			{
				if (game.ManOnBase(iBase))
				{
					Runner runner = GetRunnerFromBase(iBase);
					runnerActive[iBase] = true;
					runner.QueueGoHalfwayToBase(iBase + 1, false);
					runner.QueueDelayUntilBallDropsIn();
					runner.QueueRunToBase(iBase + 1, true, iBase + 1 != 4);
					if (iBase == 3)
					{
						runner.QueueRemoveImportantFlag();
						runner.QueueReturnToBench();
					}
				}
			}
			AdvanceRunner(0, 1, true, 0f);
			break;
		case BaseballSim.EHitResult.FlyOutAllRunnersTag:
		case BaseballSim.EHitResult.FlyOutRunnerOnThirdTags:
			for (int iBase = 1; iBase <= 3; iBase++)
			{
				if (game.ManOnBase(iBase) && (iBase == 3 || hitResult == BaseballSim.EHitResult.FlyOutAllRunnersTag))
				{
					Runner runner = GetRunnerFromBase(iBase);
					runnerActive[iBase] = true;
					runner.QueueGetReadyToTagUpFromBase(iBase, true);
					runner.QueueDelayUntilBallCaught();
					runner.QueueRunToBase(iBase + 1, true, true);
					if (iBase == 3)
					{
						runner.QueueRemoveImportantFlag();
						runner.QueueReturnToBench();
					}
				}
			}
			RunBatterOutOnFlyBall();
			break;
		case BaseballSim.EHitResult.Strikeout:
		case BaseballSim.EHitResult.Walk:
		case BaseballSim.EHitResult.HitByPitch:
		case BaseballSim.EHitResult.Foul:
		case BaseballSim.EHitResult.FoulBunt:
			break;
		default:
			// Fly outs, pop-ups and liners.
			HoldRunnersOnFlyBall();
			RunBatterOutOnFlyBall();
			break;
		}
	}

	/// <summary>
	/// The batter runs toward first until the ball is caught, then goes back to the bench.
	/// </summary>
	private void RunBatterOutOnFlyBall()
	{
		runnerActive[0] = true;
		Batter.QueueBatterRunToBaseALittleSlowerThanNormal();
		Batter.QueueDelayUntilBallCaught();
		Batter.QueueGradualStop();
		Batter.QueueRemoveImportantFlag();
		Batter.QueueReturnToBench();
	}

	public void LetRunnersKnowThatHitBallLanded()
	{
		Runner.bBallDroppedIn = true;
	}

	public void LetRunnersKnowThatHitBallWasCaughtOnTheFly()
	{
		Runner.bBallCaught = true;
	}

	/// <summary>
	/// The fielder with a grounder throws where the play is: to second to start a double play or
	/// get the lead runner, home or third on a lead-runner play, to first otherwise. A throwing
	/// error is thrown badly on purpose.
	/// </summary>
	public void StartFieldersAfterGrounderFielded(int iFielderWithBall)
	{
		BaseballSim.EHitResult hitResult = GameplayManager.Instance.baseballSim.hitResult;
		GameData game = AppManager.Instance.ActiveGame;
		int iBase = 1;
		switch (hitResult)
		{
		case BaseballSim.EHitResult.GroundOutPossibleDP:
		case BaseballSim.EHitResult.GroundOutPossibleFieldersChoice:
			if (game.ManOnBase(1))
			{
				iBase = 2;
			}
			break;
		case BaseballSim.EHitResult.PoorBuntLeadRunnerOut:
		case BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut:
			// The lead forced runner: home with the bases loaded, third with first and second,
			// second with first only.
			if (game.ManOnBase(1) && game.ManOnBase(2) && game.ManOnBase(3)) { iBase = 4; }
			else if (game.ManOnBase(1) && game.ManOnBase(2)) { iBase = 3; }
			else if (game.ManOnBase(1)) { iBase = 2; }
			break;
		}
		ThrowToBase(iFielderWithBall, iBase, 0.5f, hitResult == BaseballSim.EHitResult.ErrorOneBaseOnGrounderThrow);
		CoverAllBases(iFielderWithBall);
	}

	/// <summary>
	/// After a force or tag at a base, the relay goes on to first for a double play or a throw
	/// through; otherwise the fielder keeps the ball.
	/// </summary>
	public void RestartFieldersWhenBallAtBase(int iBase, int iFielderWithBall)
	{
		BaseballSim.EHitResult hitResult = GameplayManager.Instance.baseballSim.hitResult;
		if (iBase != 1 && (hitResult == BaseballSim.EHitResult.GroundOutPossibleDP || hitResult == BaseballSim.EHitResult.GroundOutPossibleFieldersChoice
			|| hitResult == BaseballSim.EHitResult.PoorBuntLeadRunnerOut || hitResult == BaseballSim.EHitResult.InfieldInGrounderLeadRunnerOut))
		{
			ThrowToBase(iFielderWithBall, 1, 0.4f, false);
		}
		else
		{
			Fielders[iFielderWithBall].SetFacing(Player.FacingState.FaceHomePlate, 0.2f);
		}
	}

	/// <summary>
	/// After a catch that does not end the play: on a tag-up the throw goes to the lead runner's
	/// next base; on a liner the runner caught off base is doubled up at his own base.
	/// </summary>
	public void RestartFieldersWhenBallCaughtOnFly(int iFielderWithBall)
	{
		int iLead = GetLeadRunnerBase();
		if (iLead == 0)
		{
			return;
		}
		BaseballSim.EHitResult hitResult = GameplayManager.Instance.baseballSim.hitResult;
		int iBase = (hitResult == BaseballSim.EHitResult.LineoutPossibleExtraOuts) ? iLead : iLead + 1;
		ThrowToBase(iFielderWithBall, iBase, 0.5f, false);
		CoverAllBases(iFielderWithBall);
	}

	public void RestartFieldersAfterFlyBallError(int iFielderWithBall)
	{
		Fielders[iFielderWithBall].ChaseAndRetrieveBallAfterErrorDelay(Ball);
		CoverAllBases(iFielderWithBall);
	}

	/// <summary>
	/// The fielder nearest the loose ball, other than the one who just erred, goes after it.
	/// </summary>
	public void RestartFieldersAfterGrounderOrThrowingError(int iFielderWithBall)
	{
		Vector3 ballPos = Ball.CurrentPosition();
		int iChaser = -1;
		float fBest = float.MaxValue;
		for (int i = 0; i < Fielders.Length; i++)
		{
			float f = (Fielders[i].GetCurrentLocation() - ballPos).sqrMagnitude;
			if (i != iFielderWithBall && f < fBest)
			{
				fBest = f;
				iChaser = i;
			}
		}
		Fielders[iChaser].ChaseAndRetrieveBallAfterErrorDelay(Ball);
		CoverAllBases(iChaser);
	}

	/// <summary>
	/// Infielders standing within 12 ft of a base path step off it after fDelay, so runners are
	/// not blocked. iExceptFielder (or -1) stays where he is, as does anyone holding the ball.
	/// </summary>
	public void ForceInfieldersAwayFromBaserunnerPaths(float fDelay, int iExceptFielder)
	{
		for (int i = 2; i <= 5; i++)
		{
			if (i == iExceptFielder || Fielders[i].HasBall())
			{
				continue;
			}
			Vector3 pos = Fielders[i].GetCurrentLocation();
			pos.y = 0f;
			for (int iBase = 0; iBase < 4; iBase++)
			{
				Vector3 a = BasePositions[iBase];
				Vector3 b = BasePositions[iBase + 1];
				Vector3 line = (b - a).normalized;
				float fAlong = Vector3.Dot(pos - a, line);
				Vector3 closest = a + line * fAlong;
				Vector3 away = pos - closest;
				if (fAlong < 0f || fAlong > BASE_DISTANCE || away.magnitude >= 12f)
				{
					continue;
				}
				// Step off on the side already stood on; a fielder right on the line steps in.
				Vector3 side = (away.sqrMagnitude > 0.01f) ? away.normalized : (MOUND_CENTER - closest).normalized;
				Fielders[i].RunToLocationSlowlyAfterShortDelay(closest + side * 12f, fDelay);
				break;
			}
		}
	}

	/// <summary>
	/// After an outfield catch that ends the play, the outfielder tosses the ball in to second.
	/// </summary>
	public bool TossBallInFromOutfieldIfApprpriateAfterDelay(int iFielderWithBall)
	{
		if (iFielderWithBall < 6)
		{
			return false;
		}
		int iReceiver = GetFielderCoveringBase(2, iFielderWithBall);
		Fielders[iReceiver].CoverBaseAndPrepareToCatchThrow(2, Ball);
		Fielders[iFielderWithBall].ThrowBallToBaseAfterDelay(2, Player.THROW_BALL_SPEED_SLOW, 1f, false);
		return true;
	}

	/// <summary>
	/// After an out at first with the bases empty, the ball goes around the horn, to third.
	/// </summary>
	public bool StartToTossBallAroundInfieldIfApprpriateAfterDelay(int iFielderWithBall)
	{
		if (GetLeadRunnerBase() != 0 || iFielderWithBall == 4)
		{
			return false;
		}
		Fielders[4].CoverBaseAndPrepareToCatchThrow(3, Ball);
		Fielders[iFielderWithBall].ThrowBallToBaseAfterDelay(3, Player.THROW_BALL_SPEED_SLOW, 0.8f, false);
		return true;
	}

	public void StopAllFieldersImmediately()
	{
		for (int i = 0; i < Fielders.Length; i++)
		{
			Fielders[i].StopWhatYoureDoing();
		}
	}

	public void SendAllPlayersToBenchesForEndOfInning()
	{
		for (int i = 0; i < Fielders.Length; i++)
		{
			Fielders[i].RunToBenchAfterDelay(Random.Range(0.2f, 1.0f), false);
		}
		for (int iBase = 0; iBase <= 3; iBase++)
		{
			Runner runner = GetRunnerFromBase(iBase);
			if (runner.gameObject.activeSelf)
			{
				runner.SetIdle();
				runner.QueueReturnToBench();
			}
		}
	}
	#endregion

	#region Walks, steals, pickoffs
	/// <summary>
	/// The batter jogs to first after fDelay and the forced runners move up a base.
	/// bHitByPitch keeps the trip slow, since the batter was just hit.
	/// </summary>
	public void StartBaserunnersAfterWalk(bool bHitByPitch, float fDelay)
	{
		if (bHitByPitch)
		{
			runnerActive[0] = true;
			Batter.SetIdle();
			Batter.QueueDelay(fDelay);
			Batter.QueueRunToBase(1, false);
			AdvanceAllRunners(0, 1, true, false, fDelay);
		}
		else
		{
			AdvanceAllRunners(1, 1, true, false, fDelay);
		}
	}

	/// <summary>
	/// The batter walks back to the bench.
	/// </summary>
	public void StartBaserunnersAfterStrikeout()
	{
		Batter.SetIdle();
		Batter.QueueDelay(0.5f);
		Batter.QueueRemoveImportantFlag();
		Batter.QueueReturnToBench();
	}

	/// <summary>
	/// With two outs on a full count, forced runners go with the pitch.
	/// </summary>
	public void StartForcedBaserunnersRunningOnPitchWhen3And2With2Outs()
	{
		GameData game = AppManager.Instance.ActiveGame;
		for (int iBase = 1; iBase <= 3 && game.ManOnBase(iBase); iBase++)
		{
			Runner runner = GetRunnerFromBase(iBase);
			runnerActive[iBase] = true;
			runner.QueueGoALittleBitTowardBase(iBase + 1, true);
		}
	}

	/// <summary>
	/// The lead runner steals the next base, sliding in. bGoodJump gives him the quick start of a
	/// runner who read the pitcher; a runner thrown out on the steal gets a slower one.
	/// </summary>
	public void StartBaserunnerOnSteal(bool bSafe, bool bGoodJump)
	{
		GameData game = AppManager.Instance.ActiveGame;
		int iBase = (game.ManOnBase(2) && !game.ManOnBase(3)) ? 2 : 1;
		Runner runner = GetRunnerFromBase(iBase);
		runnerActive[iBase] = true;
		runner.SetIdle();
		runner.QueueSetImportantFlag();
		if (bGoodJump)
		{
			runner.QueueRunToBaseWithSuperAcceleration(iBase + 1, true);
		}
		else
		{
			runner.QueueRunToBaseWithAlmostSuperAcceleration(iBase + 1, true);
		}
	}

	/// <summary>
	/// The fielder for the base being stolen covers it.
	/// </summary>
	public void StartFieldersAtBeginningOfSteal()
	{
		GameData game = AppManager.Instance.ActiveGame;
		int iBase = (game.ManOnBase(2) && !game.ManOnBase(3)) ? 3 : 2;
		Fielders[GetFielderCoveringBase(iBase, -1)].CoverBase(iBase, true, true);
	}

	/// <summary>
	/// The catcher throws to the stolen base so the ball arrives fDeltaTime after the runner; a
	/// pitchout left him ready to throw sooner.
	/// </summary>
	public void HaveCatcherThrowBallOnStealAttempt(float fDeltaTime, bool bPitchout)
	{
		GameData game = AppManager.Instance.ActiveGame;
		int iRunnerBase = (game.ManOnBase(2) && !game.ManOnBase(3)) ? 2 : 1;
		if (!Fielders[1].HasBall())
		{
			Fielders[1].ForceBallToPlayer(Ball);
		}
		float fDelay = GetThrowDelayForRunner(1, iRunnerBase + 1, GetRunnerFromBase(iRunnerBase), fDeltaTime, Player.THROW_BALL_SPEED_FAST);
		if (bPitchout)
		{
			fDelay -= 0.2f;
		}
		int iReceiver = GetFielderCoveringBase(iRunnerBase + 1, 1);
		Fielders[iReceiver].CoverBaseAndPrepareToCatchThrow(iRunnerBase + 1, Ball);
		Fielders[1].ThrowBallToBaseAfterDelay(iRunnerBase + 1, Player.THROW_BALL_SPEED_FAST, Mathf.Max(fDelay, 0.4f), false);
	}

	/// <summary>
	/// On a wild pitch or passed ball every runner moves up a base, the catcher chasing the ball.
	/// </summary>
	public void StartBaserunnersOnWildPitchOrPassedBall()
	{
		AdvanceAllRunners(0, 1, false, true, 0f);
		Fielders[1].ChaseAndRetrieveBallAfterErrorDelay(Ball);
	}

	/// <summary>
	/// A pickoff throw to first that the runner beats back to the bag.
	/// </summary>
	public void SendRunnerBackSafelyOnPickoffThrow()
	{
		runnerActive[1] = true;
		FirstBaseRunner.SetIdle();
		FirstBaseRunner.QueueDiveIntoBase(1);
		Fielders[2].CatchPickoffAtFirst(Ball);
		Pitcher.DoPickoffThrow(1);
	}

	/// <summary>
	/// The pitcher balks on a pickoff move: the throw still goes to first, and every runner is
	/// awarded the next base.
	/// </summary>
	public void SendRunnerBackSafelyOnBalkPickoffThrow()
	{
		Fielders[2].CatchPickoffAtFirst(Ball);
		Pitcher.DoBalkPickoffThrow(1);
		AdvanceAllRunners(0, 1, false, false, Pitcher.BALK_THROW_TIME);
	}

	/// <summary>
	/// After a runner is picked off first and breaks for second, the first baseman throws there.
	/// </summary>
	public void DoPickoffRelayThrowToNailRunnerAtSecond()
	{
		ThrowToBase(2, 2, 0.4f, false);
	}

	/// <summary>
	/// The lead runner tries for one more base; GameplayManager has told BaseballSim whether he
	/// makes it, the fielder's throw decides nothing here. iBasesGainedBefore is how far the
	/// runners had already moved on the hit.
	/// </summary>
	public void StartBaserunnerGoingForExtraBase(int iBasesGainedBefore, bool bSafe)
	{
		Runner runner = GetRunnerGoingForExtraBase();
		if (runner != null)
		{
			runner.SetIdle();
			runner.QueueSetImportantFlag();
			runner.QueueRunToBaseWithAlmostSuperAcceleration(GameplayManager.Instance.baseballSim.iBaseMostRecentRunnerExtraBaseTryingFor, true);
		}
	}

	public void StartFieldersAndHaveFielderThrowBallOnExtraBaseAttempt(int iFielderWithBall, float fDeltaTime, int iBasesGainedBefore)
	{
		int iBase = GameplayManager.Instance.baseballSim.iBaseMostRecentRunnerExtraBaseTryingFor;
		Runner runner = GetRunnerGoingForExtraBase();
		float fDelay = (runner != null) ? GetThrowDelayForRunner(iFielderWithBall, iBase, runner, fDeltaTime, Player.THROW_BALL_SPEED_TYPICAL) : 0.4f;
		ThrowToBase(iFielderWithBall, iBase, fDelay, false);
		CoverAllBases(iFielderWithBall);
	}

	/// <summary>
	/// The runner standing on the base just before the one BaseballSim says is being tried for.
	/// </summary>
	private Runner GetRunnerGoingForExtraBase()
	{
		int iTarget = GameplayManager.Instance.baseballSim.iBaseMostRecentRunnerExtraBaseTryingFor;
		for (int iBase = 3; iBase >= 0; iBase--)
		{
			Runner runner = GetRunnerFromBase(iBase);
			if (runner.gameObject.activeSelf && runner.lastBaseTouched == iTarget - 1)
			{
				return runner;
			}
		}
		return null;
	}

	/// <summary>
	/// Sends the middle infielders who went to cover on a steal back to where they started, and
	/// gives BaseballSim those spots again.
	/// </summary>
	public void StopMiddleInfieldersFromCoveringStealAndResetTheirInitialLocationData()
	{
		int[] middle = new int[] { 3, 5 };
		foreach (int i in middle)
		{
			Fielders[i].StopWhatYoureDoing();
			Fielders[i].InitPosition(initialLocations[i]);
			Fielders[i].SetFacing(Player.FacingState.FaceHomePlate, 0f);
			GameplayManager.Instance.baseballSim.InitAngleAndDistanceFromHomeToFielder(i, initialLocations[i]);
		}
	}
	#endregion
}
