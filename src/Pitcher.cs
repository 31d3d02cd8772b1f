/*
 * Runs the pitcher on the field: Init sets handedness, the starting delivery and the model's
 * mirroring, and Update counts down a throw timer that StartThrowPitch or the pickoff methods arm,
 * then fires onThrowBall, and for a pickoff also throws to the base. determinePitchTypeAndTarget
 * runs once per pitch and writes currentPitch and the two target fields from innings played, the
 * count, the sim's expected at-bat style, the pitcher's repertoire and fatigue. The wild pitch,
 * hit-by-pitch and passed ball methods overwrite those same fields, so they take effect only when
 * called after it.
 */
using UnityEngine;

public class Pitcher : Player
{
	/// <summary>
	/// Each threshold is compared with a strict less-than, so the bands are 0–5, 6–17, 18–29 and
	/// 30–44 innings; at 45 or more no band matches and every easy flag, the intentional-walk one
	/// included, stays false.
	/// </summary>
	public const int SUPER_EASY_INNINGS_THRESHOLD = 6;
	public const int MODERATELY_EASY_INNINGS_THRESHOLD = 18;
	public const int SLIGHTLY_EASY_INNINGS_THRESHOLD = 30;
	public const int JUST_BARELY_EASIER_THAN_NORMAL_INNINGS_THRESHOLD = 45;

	/// <summary>
	/// In seconds; Update subtracts Time.deltaTime until the timer crosses zero. Stretch and windup
	/// share the same value.
	/// </summary>
	public const float STRETCH_THROW_TIME = 0.83f;
	public const float WINDUP_THROW_TIME = 0.83f;
	/// <summary>
	/// Also used by DoPickoffThrow as the SetFacing duration, so the turn toward the base takes as
	/// long as the throw windup.
	/// </summary>
	public const float PICKOFF_THROW_TIME = 0.33333334f;
	/// <summary>
	/// Only sets the timer in DoBalkPickoffThrow; that method's facing time is a literal 1.
	/// </summary>
	public const float BALK_THROW_TIME = 1f;

	[System.Serializable]
	public class ReleasePointData {
		public Transform releasePoint;
		public float xMultiplier; // Right handed should use: 1, Left handed: -1
	}
	/// <summary>
	/// Used for stretch and pickoff deliveries, and always by GetCurveMultiplier; the windup array
	/// is read only for the windup release position.
	/// </summary>
	public ReleasePointData[] releasePoints;
	public ReleasePointData[] releasePointsWindup;

	/// <summary>
	/// These three are the outputs of determinePitchTypeAndTarget and the override methods.
	/// </summary>
	public EPitchType currentPitch;
	public EVerticalTarget currentVerticalTarget;
	public EHorizontalTarget currentHorizontalTarget;
	/// <summary>
	/// Saved at the start of every determinePitchTypeAndTarget call, before the tutorial and steal
	/// early returns, so those paths shift it too; the ball-count table reads it to vary the next
	/// pitch.
	/// </summary>
	public EPitchType previousPitch;
	EHandedness handedness;
	/// <summary>
	/// Stretch or Windup comes from SetDeliveryType; the pickoff methods assign Pickoff directly,
	/// so no idle animation plays for that state.
	/// </summary>
	EDeliveryType deliveryType;

	/// <summary>
	/// Invoked once when throwTimer crosses zero. StartThrowPitch replaces it, and the pickoff
	/// methods leave it as is, so a pickoff invokes whatever callback was last stored.
	/// </summary>
	public System.Action onThrowBall;

	/// <summary>
	/// A positive value means a throw is pending; zero means nothing is scheduled.
	/// </summary>
	float throwTimer;
	/// <summary>
	/// Index into FieldingManager.FielderBasePositions for the pickoff throw; set by both pickoff
	/// methods before their timer is armed.
	/// </summary>
	int pickoffBaseIndex = 1;

	/// <summary>
	/// IsInIdle treats either hash as idle; the first is the windup idle state and the second the
	/// stretch idle state, the same names SetDeliveryType plays.
	/// </summary>
	private int IdleAnimIdLeft = Animator.StringToHash("Base.WindupIdle");
	private int IdleAnimIdRight = Animator.StringToHash("Base.StretchIdle");

	public EHandedness Handedness {
		get { return handedness; }
	}

	Vector3 currentReleasePos;

	public override void UpdateAccessories()
	{
		base.UpdateAccessories();
	}

	/// <summary>
	/// Calls base.Init first so Data and ModelInfo are set before handedness and the mirror are
	/// applied; SetDeliveryType also starts the matching idle animation.
	/// </summary>
	public override void Init( PlayerData data )
	{
		base.Init( data );

		handedness = data.Handedness;

		if (GameplayManager.Instance.baseballSim.ShouldPitcherThrowFromWindup())
		{
			SetDeliveryType(EDeliveryType.Windup);
		}
		else
		{
			SetDeliveryType(EDeliveryType.Stretch);
		}

		// Forcing the sign of scale.x, instead of negating it, means a repeated Init never flips
		// the model back: x = 1 for a lefty becomes -1, and a second call leaves it at -1.
		if( handedness == EHandedness.Left ) {
			// Flip model on horizontal axis
			Vector3 scale = ModelInfo.MirrorTransform.localScale;
			if( scale.x > 0 ) 	{ scale.x = -scale.x; }
			ModelInfo.MirrorTransform.localScale = scale;
		} else {
			Vector3 scale = ModelInfo.MirrorTransform.localScale;
			if( scale.x < 0 ) 	{ scale.x = -scale.x; }
			ModelInfo.MirrorTransform.localScale = scale;
		}
	}

	public override void Update( )
	{
		base.Update ();

		// For a left-hander the hat and glove local transforms are reset every frame, so any
		// offset set elsewhere is overwritten while the model is mirrored.
		if ( handedness == EHandedness.Left )
		{
			if (hatInstance != null)
			{
				hatInstance.transform.localPosition = Vector3.zero;
				hatInstance.transform.localRotation = Quaternion.identity;
				hatInstance.transform.localScale = Vector3.one;
			}

			if (gloveInstance != null)
			{
				gloveInstance.transform.localPosition = Vector3.zero;
				gloveInstance.transform.localRotation = Quaternion.identity;
				gloveInstance.transform.localScale = Vector3.one;
			}
		}

		// Example: StartThrowPitch sets 0.83; at 60 frames per second the timer crosses zero after
		// about 50 frames, and the release happens on that frame.
		if( throwTimer > 0 ) {
			throwTimer -= Time.deltaTime;

			if( throwTimer <= 0 ) {
				// The callback runs before the pickoff ball is thrown, on the same frame.
				if( onThrowBall != null ) {
					onThrowBall();
				}

				if (deliveryType == EDeliveryType.Pickoff)
				{
					// Fires once, when the timer crosses zero. For a pickoff the ball goes to the
					// FielderBasePositions entry of the base given to the pickoff call, raised 4
					// units, at speed 0.25 * 300 = 75.
					ThrowBallToPositionNow(FieldingManager.FielderBasePositions[pickoffBaseIndex] + (Vector3.up * 4f), 0.25f * 300.0f);
				}

				// Clamping the negative remainder to zero keeps the > 0 test false until a new
				// throw arms the timer, so the release fires only once.
				throwTimer = 0;
			}
		}
	}

	public Vector3 GetReleasePosition()
	{
		// Only Windup uses the windup release points; Stretch and Pickoff both fall through to
		// releasePoints.
		if (deliveryType == EDeliveryType.Windup)
		{
			return releasePointsWindup[(int)handedness].releasePoint.position;
		}

		return releasePoints[(int)handedness].releasePoint.position;
	}

	public float GetCurveMultiplier()
	{
		return releasePoints [(int)handedness].xMultiplier;
	}

	/// <summary>
	/// Only Stretch and Windup play an idle animation; any other value is just stored.
	/// </summary>
	public void SetDeliveryType(EDeliveryType type)
	{
		deliveryType = type;

		switch (deliveryType)
		{
			case EDeliveryType.Stretch:
				PlayAnimation("Base.StretchIdle");
				break;
			case EDeliveryType.Windup:
				PlayAnimation("Base.WindupIdle");
				break;
		}
	}

	/// <summary>
	/// Faces FieldingManager.BasePositions[baseIndex], but Update throws to
	/// FielderBasePositions[baseIndex], so baseIndex must be valid in both arrays.
	/// </summary>
	public void DoPickoffThrow(int baseIndex)
	{
		PlayAnimation("Base.PickoffThrow");
		SetFacing(FieldingManager.BasePositions[baseIndex], PICKOFF_THROW_TIME);
		pickoffBaseIndex = baseIndex;
		throwTimer = PICKOFF_THROW_TIME;
		// While the state is Pickoff, GetReleasePosition uses the stretch points and
		// StartThrowPitch stores its callback without arming the timer, until SetDeliveryType is
		// called again.
		deliveryType = EDeliveryType.Pickoff;
	}

	/// <summary>
	/// Same flow as DoPickoffThrow, with the balk animation, a one-second turn and BALK_THROW_TIME
	/// before Update makes the throw.
	/// </summary>
	public void DoBalkPickoffThrow(int baseIndex)
	{
		PlayAnimation("Base.BalkThrow");
		SetFacing(FieldingManager.BasePositions[baseIndex], 1);
		pickoffBaseIndex = baseIndex;
		throwTimer = BALK_THROW_TIME;
		deliveryType = EDeliveryType.Pickoff;
	}

	/// <summary>
	/// Works in stages: the innings band sets easy flags, steals and the tutorial return early,
	/// then one roll picks the location, ball-count weights pick a pitch style adjusted to the
	/// repertoire, and late checks may force a specific pitch.
	/// </summary>
	public void determinePitchTypeAndTarget(int iUserInningsPlayed)
	{
		previousPitch = currentPitch;

		// Determine pitch type
		if (AppManager.Instance.ActiveGame.IsTutorial)
		{
			DetermineTutorialPitchTypeAndTarget();
			return;
		}

		// In the first couple of innings, the game is "super easy"
		// This means that only fastballs are thrown down the middle.  Though, still chance for hit, so it is not a no hitter.
		// Once we have waited 6 innings, the game becomes "moderately easy"
		// In this phase, the player has to hit the ball to make outs, but there is only easy pitches thrown
		// After 18 innings, the game becomes "slightly easy"

		bool bEasyForControlRatings = false;
		bool bEasyForStuffRatings = false;
		bool bEasyForLocation = false;
		bool bEasyForChangeup = false;
		bool bEasyForIntentionalWalk = false;
		bool bEasyForStrikeout = false;
		bool bEasyForCheckSwing = false;
		bool bEasyForCluelessBatter = false;

		// Example: at 10 innings the second band applies, so control, stuff, intentional walk,
		// strikeout and clueless batter are easy, and location, changeup and check swing are not.
		if (iUserInningsPlayed < SUPER_EASY_INNINGS_THRESHOLD)
		{
			bEasyForControlRatings = true;
			bEasyForStuffRatings = true;
			bEasyForLocation = true;
			bEasyForChangeup = true;		// After 6 innings, only fastballs for strikes, no changeups except for clueless batters
			bEasyForIntentionalWalk = true;
			bEasyForStrikeout = false;
			bEasyForCheckSwing = true;
			bEasyForCluelessBatter = true;
		}
		else if (iUserInningsPlayed < MODERATELY_EASY_INNINGS_THRESHOLD)
		{
			bEasyForControlRatings = true;
			bEasyForStuffRatings = true;
			bEasyForLocation = false;
			bEasyForChangeup = false;		// After 6 innings, only fastballs for strikes, no changeups except for clueless batters
			bEasyForIntentionalWalk = true;
			bEasyForStrikeout = true;
			bEasyForCheckSwing = false;
			bEasyForCluelessBatter = true;
		}
		else if (iUserInningsPlayed < SLIGHTLY_EASY_INNINGS_THRESHOLD)
		{
			bEasyForControlRatings = true;
			bEasyForStuffRatings = false;
			bEasyForLocation = false;
			bEasyForChangeup = false;		// After 6 innings, only fastballs for strikes, no changeups except for clueless batters
			bEasyForIntentionalWalk = true;
			bEasyForStrikeout = false;
			bEasyForCheckSwing = false;
			bEasyForCluelessBatter = true;
		}
		else if (iUserInningsPlayed < JUST_BARELY_EASIER_THAN_NORMAL_INNINGS_THRESHOLD)
		{
			bEasyForControlRatings = false;
			bEasyForStuffRatings = false;
			bEasyForLocation = false;
			bEasyForChangeup = false;		// After 6 innings, only fastballs for strikes, no changeups except for clueless batters
			bEasyForIntentionalWalk = true;
			bEasyForStrikeout = false;
			bEasyForCheckSwing = false;
			bEasyForCluelessBatter = false;
		}

		// During a steal the first pitch in the repertoire is thrown. Half the time it goes down
		// the middle; otherwise a corner outside the zone, each of the four at 0.125. The early
		// return skips all easy-flag logic.
		if (GameplayManager.Instance.IsStealing)
		{
			currentPitch = Data.PitchTypes[0];
			float chanceToSteal = UnityEngine.Random.Range(0f, 1f);

			if (chanceToSteal < 0.5f)
			{
				currentVerticalTarget = EVerticalTarget.Medium;
				currentHorizontalTarget = EHorizontalTarget.Center;
			}

			else
			{
				chanceToSteal = UnityEngine.Random.Range(0f, 1f);

				if (chanceToSteal < 0.5f)
				{
					currentVerticalTarget = EVerticalTarget.VeryHigh;
				}
				else
				{
					currentVerticalTarget = EVerticalTarget.VeryLow;
				}

				chanceToSteal = UnityEngine.Random.Range(0f, 1f);

				if (chanceToSteal < 0.5f)
				{
					currentHorizontalTarget = EHorizontalTarget.FarLeft;
				}
				else
				{
					currentHorizontalTarget = EHorizontalTarget.FarRight;
				}
			}

			return;
		}

		// Get the style of at bat we're gonna try to emulate
		BaseballSim.EAtBatExpectedStyle atBatStyle = GameplayManager.Instance.baseballSim.atBatExpectedStyle;
		int cachedBalls = AppManager.Instance.ActiveGame.Scoreboard.Balls;
		int cachedStrikes = AppManager.Instance.ActiveGame.Scoreboard.Strikes;

		// With fewer than 2 balls this always becomes Walk, with exactly 2 balls it does 60% of
		// the time, and with 3 balls it becomes Normal.
		if (atBatStyle == BaseballSim.EAtBatExpectedStyle.AlmostWalk)
		{
			// Determine if we should do almost walk or fix the problem
			if (cachedBalls < 2 || (cachedBalls == 2 && UnityEngine.Random.Range(0f, 1f) < 0.6f))
			{
				// Make them walk regardless
				atBatStyle = BaseballSim.EAtBatExpectedStyle.Walk;
			}
			else
			{
				// This batter needs to get the ball rolling, as it'll take too long for them to get to 3 balls
				atBatStyle = BaseballSim.EAtBatExpectedStyle.Normal;
			}
		}
		else if (atBatStyle == BaseballSim.EAtBatExpectedStyle.AlmostStrikeout)
		{
			// Determine if we should do almost strikeout or fix the problem
			if (cachedStrikes < 1 || (cachedStrikes == 1 && UnityEngine.Random.Range(0f, 1f) < 0.6f))
			{
				// Make them strike out regardless
				atBatStyle = BaseballSim.EAtBatExpectedStyle.Strikeout;
			}
			else
			{
				// This batter needs to get the ball rolling
				atBatStyle = BaseballSim.EAtBatExpectedStyle.Normal;
			}
		}

		// Percent chance of throwing the ball down the middle
		// Percent chance of throwing the ball next to the middle (easier for beginners)
		// Percent chance of throwing the ball outside the zone where the player can call "take strike"
		float chanceToStrikePlate;
		float chanceToNearSide;
		bool bFoundAlready = false;

		bool bOutsidePitchThrown = false;

		switch (atBatStyle) {
		// Example 3-2: balls are not at or below strikes, so the 0.1 base stays, then two strikes
		// set the plate chance to 0, leaving 0.1 beside the middle and 0.9 outside.
		case BaseballSim.EAtBatExpectedStyle.Walk:
			chanceToStrikePlate = 0.1f;
			chanceToNearSide = 0.1f;

			if (cachedBalls <= cachedStrikes)
			{
				chanceToStrikePlate = 0.05f;
				chanceToNearSide = 0.05f;
			}

			if(cachedStrikes == 2)
			{
				chanceToStrikePlate = 0f;
			}
			else if (cachedBalls == 3 && cachedStrikes == 0)
			{
				chanceToStrikePlate = 0.4f;
			}
			else if (cachedBalls == 3 && cachedStrikes == 1) {
				chanceToStrikePlate = 0.1f;
			}
			break;

		// With 3 balls the near-side chance of 1 fills the whole roll, so nothing goes outside.
		// Example 1-2: plate 0, near 0.3, outside 0.7.
		case BaseballSim.EAtBatExpectedStyle.Strikeout:
			chanceToStrikePlate = 0.1f;
			chanceToNearSide = 0.5f;

			if (cachedBalls == 3)
			{
				chanceToNearSide = 1f;
			}

			if (cachedStrikes == 2 && cachedBalls < 2)
			{
				chanceToStrikePlate = 0f;
				chanceToNearSide = 0.3f;
			}
			break;

		// Normal, and any style not listed, comes here. Three balls, or a clueless-batter band
		// with two strikes (or one strike 75% of the time), sends every pitch down the middle.
		default:
			chanceToStrikePlate = 0.6f;
			chanceToNearSide = 0f;

			if (cachedBalls == 3 || (bEasyForCluelessBatter && (cachedStrikes == 2 || (cachedStrikes == 1 && UnityEngine.Random.Range(0f, 1f) < 0.75f))))
			{
				chanceToStrikePlate = 1f;
			}
			else if ((cachedBalls == 2 && cachedStrikes == 0) || ((cachedBalls == 0 || cachedBalls == 1) && cachedStrikes == 0 && UnityEngine.Random.Range(0f, 1f) < 0.25f))
			{
				chanceToStrikePlate = 0.8f;
			}
			break;
		}

		// A bunt attempt with fewer than two strikes overrides every case above.
		if (GameplayManager.Instance.IsBunting && cachedStrikes < 2)
		{
			chanceToStrikePlate = 0.825f;
			chanceToNearSide = 0.0f;
		}

		// Need the player to hit it
		if (bEasyForIntentionalWalk)
		{
			if (atBatStyle != BaseballSim.EAtBatExpectedStyle.Walk)
			{
				chanceToStrikePlate += chanceToNearSide;
			}

			chanceToNearSide = 0f;
		}

		float hitStrikeZootWhatzit = UnityEngine.Random.Range(0f, 1f);

		if (hitStrikeZootWhatzit < chanceToStrikePlate)
		{
			currentVerticalTarget = EVerticalTarget.Medium;
			currentHorizontalTarget = EHorizontalTarget.Center;
			bFoundAlready = true;
		}
		else if(hitStrikeZootWhatzit < (chanceToStrikePlate + chanceToNearSide))
		{
			currentVerticalTarget = EVerticalTarget.Medium;

			if(UnityEngine.Random.Range(0f, 1f) < 0.5)
			{
				currentHorizontalTarget = EHorizontalTarget.NearLeft;
			}
			else
			{
				currentHorizontalTarget = EHorizontalTarget.NearRight;
			}
		}
		else
		{
			// An outside pitch may redraw only one axis; the axis it keeps holds whatever the
			// previous pitch or override left there.
			bool bDetermineHorizontal = true;
			bool bDetermineVertical = true;
			float chanceToKeepTarget = 0.6f;

			if (atBatStyle == BaseballSim.EAtBatExpectedStyle.Normal || atBatStyle == BaseballSim.EAtBatExpectedStyle.Walk || atBatStyle == BaseballSim.EAtBatExpectedStyle.AlmostWalk)
			{
				// AlmostWalk cannot reach this point, since it was rewritten above; Normal and
				// Walk keep an axis 30% of the time, the other styles 60%.
				chanceToKeepTarget = 0.3f;
			}

			// Determine horizontal and/or vertical target
			if (UnityEngine.Random.Range(0f, 1f) < chanceToKeepTarget)
			{
				// Strikeout always keeps the horizontal axis; otherwise the vertical is kept 80%
				// of the time.
				if (UnityEngine.Random.Range(0f, 1f) < 0.8 && atBatStyle != BaseballSim.EAtBatExpectedStyle.Strikeout )
				{
					bDetermineVertical = false;
				}
				else
				{
					bDetermineHorizontal = false;
				}
			}

			// Determine Vertical Target
			if ( bDetermineVertical )
			{
				if( UnityEngine.Random.Range(0f, 1f) < 0.5f )
				{
					currentVerticalTarget = EVerticalTarget.VeryHigh;
				}
				else
				{
					currentVerticalTarget = EVerticalTarget.VeryLow;
				}

				// Only when both axes were redrawn; a kept horizontal axis leaves VeryHigh or
				// VeryLow in place.
				if( atBatStyle == BaseballSim.EAtBatExpectedStyle.Strikeout && bDetermineHorizontal)
				{
					// 3 strikes, only still near the strike zone to be graceful and avoid walking them
					if( currentVerticalTarget == EVerticalTarget.VeryHigh )
					{
						currentVerticalTarget = EVerticalTarget.High;
					}
					else
					{
						currentVerticalTarget = EVerticalTarget.Low;
					}
				}
			}

			// Determine Horizontal Target
			if( bDetermineHorizontal )
			{
				if(UnityEngine.Random.Range(0f, 1f) < 0.5)
				{
					currentHorizontalTarget = EHorizontalTarget.FarLeft;
				}
				else
				{
					currentHorizontalTarget = EHorizontalTarget.FarRight;
				}
			}

			// Special case: Super occasionally throws it down the center if it's a strikeout and near the plate if the pitcher sucks
			if (bDetermineVertical && UnityEngine.Random.Range(0f, 1f) < 0.5 && atBatStyle == BaseballSim.EAtBatExpectedStyle.Strikeout)
			{
				// Only worth it while a strikeout is still possible
				if(cachedStrikes < 2 || GameplayManager.Instance.baseballSim.atBatExpectedStyle == BaseballSim.EAtBatExpectedStyle.Strikeout)
				{
					// Either high or low target, so it's near the plate
					if(currentVerticalTarget == EVerticalTarget.VeryHigh || currentVerticalTarget == EVerticalTarget.VeryLow)
					{
						// Check if beginner
						if(!bEasyForIntentionalWalk)
						{
							if(currentHorizontalTarget == EHorizontalTarget.FarLeft)
							{
								currentHorizontalTarget = EHorizontalTarget.NearLeft;
							}
							else
							{
								currentHorizontalTarget = EHorizontalTarget.NearRight;
							}
						}
					}
				}
			}

			// Only this branch sets it; a near-side pitch leaves both this and bFoundAlready
			// false.
			bOutsidePitchThrown = true;
		}

		// Determine Pitch Behavior
		float fastballChance = 0.4f;
		float fastMovementChance = 0.25f;
		float slowMovementChance = 0.25f;
		float changeChance = 0.1f;
		float specialChance = 0f;

		bool bAnyRegular = false;
		bool bAnyFastMvmt = false;
		bool bAnySlowMvmt = false;
		bool bAnyChange = false;
		bool bAnySpecial = false;

		// pitchStyles maps each repertoire slot to its style through TrajectoryManager.pitchData,
		// indexed by the pitch type's enum value.
		int iNumPitches = Data.PitchTypes.Length;
		EPitchStyle[] pitchStyles = new EPitchStyle[iNumPitches];

		for( int i=0; i<Data.PitchTypes.Length; i++ )
		{
			pitchStyles[i] = TrajectoryManager.pitchData[(int)Data.PitchTypes[i]].pitchStyle;

			if( pitchStyles[i] == EPitchStyle.Fastball )
			{
				bAnyRegular = true;
			}
			else if( pitchStyles[i] == EPitchStyle.FastMovement )
			{
				bAnyFastMvmt = true;
			}
			else if( pitchStyles[i] == EPitchStyle.SlowMovement )
			{
				bAnySlowMvmt = true;
			}
			else if( pitchStyles[i] == EPitchStyle.Change )
			{
				bAnyChange = true;
			}
			else if( pitchStyles[i] == EPitchStyle.Special )
			{
				bAnySpecial = true;
			}
		}

		// default falls through to case 0, so a ball count outside 0–3 uses the 0-ball rows.
		// Example 0-1 after a fastball: 0.4, 0.2, 0, 0.4.
		switch( cachedBalls )	// Base on ball count, get pitch probabilities
		{
			default:
			case 0:
				if( cachedStrikes == 0 ) {
					fastballChance = 0.2f;
					fastMovementChance = 0.4f;
					slowMovementChance = 0.4f;
					changeChance = 0f;
				} else if( cachedStrikes == 1 ) {
					if (TrajectoryManager.pitchData[(int)previousPitch].pitchStyle == EPitchStyle.Fastball) {
						fastballChance = 0.4f;
						fastMovementChance = 0.2f;
						slowMovementChance = 0f;
						changeChance = 0.4f;
					} else if( TrajectoryManager.pitchData[(int)previousPitch].pitchStyle == EPitchStyle.SlowMovement ) {
						fastballChance = 0.6f;
						fastMovementChance = 0.4f;
						slowMovementChance = 0f;
						changeChance = 0f;
					} else {
						fastballChance = 0.6f;
						fastMovementChance = 0.4f;
						slowMovementChance = 0f;
						changeChance = 0f;
					}
				} else {
					fastballChance = 0.1f;
					fastMovementChance = 0.3f;
					slowMovementChance = 0.6f;
					changeChance = 0f;
				}
				break;

			case 1:
				if( cachedStrikes == 0 || cachedStrikes == 1 ) {
					fastballChance = 0.6f;
					fastMovementChance = 0.4f;
					slowMovementChance = 0f;
					changeChance = 0f;
				} else {
					fastballChance = 0.1f;
					fastMovementChance = 0.1f;
					slowMovementChance = 0.5f;
					changeChance = 0.3f;
				}
				break;

			case 2:
				if( cachedStrikes == 0 )	{
					fastballChance = 0.5f;
					fastMovementChance = 0.2f;
					slowMovementChance = 0f;
					changeChance = 0.3f;
				} else if( cachedStrikes == 1 )	{
					if( TrajectoryManager.pitchData[(int)previousPitch].pitchStyle == EPitchStyle.Change ) {
						fastballChance = 0.34f;
						fastMovementChance = 0.33f;
						slowMovementChance = 0.33f;
						changeChance = 0f;
					} else {
						fastballChance = 0.34f;
						fastMovementChance = 0.33f;
						slowMovementChance = 0f;
						changeChance = 0.33f;
					}
				} else {
					fastballChance = 0.6f;
					fastMovementChance = 0.4f;
					slowMovementChance = 0f;
					changeChance = 0f;
				}

				break;

			case 3:
				if( cachedStrikes == 0 )	{
					if( TrajectoryManager.pitchData[(int)previousPitch].pitchStyle == EPitchStyle.Change ) {
						fastballChance = 0.5f;
						fastMovementChance = 0.25f;
						slowMovementChance = 0.25f;
						changeChance = 0f;
					} else {
						fastballChance = 0.5f;
						fastMovementChance = 0.25f;
						slowMovementChance = 0f;
						changeChance = 0.25f;
					}
				} else if( cachedStrikes == 1 ) {
					if( TrajectoryManager.pitchData[(int)previousPitch].pitchStyle != EPitchStyle.Change ) {
						fastballChance = 0.4f;
						fastMovementChance = 0.3f;
						slowMovementChance = 0f;
						changeChance = 0.3f;
					} else {
						fastballChance = 0.45f;
						fastMovementChance = 0.45f;
						slowMovementChance = 0.1f;
						changeChance = 0f;
					}
				} else {
					fastballChance = 0.45f;
					fastMovementChance = 0.45f;
					slowMovementChance = 0.1f;
					changeChance = 0f;
				}
				break;
		}

		// If doesn't have pitch, add to next
		if( fastballChance > 0 && !bAnyRegular )
		{
			if( bAnyFastMvmt ) {
				fastMovementChance += fastballChance;
				fastballChance = 0f;
			}
			else if( bAnySlowMvmt ) {
				slowMovementChance += fastballChance;
				fastballChance = 0f;
			}
			else if( bAnyChange ) {
				changeChance += fastballChance;
				fastballChance = 0f;
			}
		}
		if( fastMovementChance > 0 && !bAnyFastMvmt )
		{
			if( bAnyRegular ) {
				fastballChance += fastMovementChance;
				fastMovementChance = 0f;
			}
			else if( bAnySlowMvmt ) {
				slowMovementChance += fastMovementChance;
				fastMovementChance = 0f;
			}
			else if( bAnyChange ) {
				changeChance += fastMovementChance;
				fastMovementChance = 0f;
			}
		}
		if( slowMovementChance > 0 && !bAnySlowMvmt )
		{
			if( bAnyFastMvmt ) {
				fastMovementChance += slowMovementChance;
				slowMovementChance = 0f;
			}
			else if( bAnyRegular ) {
				fastballChance += slowMovementChance;
				slowMovementChance = 0f;
			}
			else if( bAnyChange ) {
				changeChance += slowMovementChance;
				slowMovementChance = 0f;
			}
		}
		if( changeChance > 0 && !bAnyChange  )
		{
			if( bAnySlowMvmt ) {
				slowMovementChance += changeChance;
				changeChance = 0f;
			}
			else if( bAnyRegular ) {
				fastballChance += changeChance;
				changeChance = 0f;
			}
			else if( bAnyFastMvmt ) {
				fastMovementChance += changeChance;
				changeChance = 0f;
			}
		}

		// Halving the others and adding 0.5 makes special half of a total of 1.0.
		if (bAnySpecial)
		{
			fastballChance *= 0.5f;
			fastMovementChance *= 0.5f;
			slowMovementChance *= 0.5f;
			changeChance *= 0.5f;
			specialChance = 0.5f;
		}


		// If we're trying to get a strikeout or an intentional walk
		// Move that style's chance up to make things easier
		if( atBatStyle == BaseballSim.EAtBatExpectedStyle.Strikeout || atBatStyle == BaseballSim.EAtBatExpectedStyle.Walk )
		{
			// Applies to a pitch down the middle, or for Strikeout also a near-side pitch: 85% of
			// the fastball weight moves to fast movement, or to slow movement if there is none.
			// Example: 0.6 becomes 0.09, and 0.51 moves.
			if (bFoundAlready || (!bOutsidePitchThrown && atBatStyle == BaseballSim.EAtBatExpectedStyle.Strikeout))	// Only apply if inside the strike zone
			{
				if (fastballChance > 0f)
				{
					if (bAnyFastMvmt)
					{
						fastMovementChance += 0.85f * fastballChance;
						fastballChance *= 0.15f;
					}

					else if (bAnySlowMvmt)
					{
						slowMovementChance += 0.85f * fastballChance;
						fastballChance *= 0.15f;
					}
				}
			}
		}
		else if( bFoundAlready && atBatStyle == BaseballSim.EAtBatExpectedStyle.Normal )
		{
			// Throw better pitch! Less chance for this on easier game modes
			if( cachedBalls > cachedStrikes )
			{
				int currentRating = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.PitchingTeam.Pitcher ).ControlRating;
				// Adjust control rating if the pitcher is tired.  The rating will get worse, so the chance to throw a quality pitch will drop
				currentRating = GameplayManager.Instance.baseballSim.GetModifiedControlRatingDueToCurrentPitcherFatigue(currentRating);
				float chanceToBeBetter = 0.3f;

				if( currentRating == 4 )
				{
					chanceToBeBetter = 0.45f;
				}
				else if( currentRating == 3 )
				{
					chanceToBeBetter = 0.6f;
				}
				else if( currentRating == 2 )
				{
					chanceToBeBetter = 0.7f;
				}
				else
				{
					chanceToBeBetter = 0.85f;
				}

				float changeUpPercTest = UnityEngine.Random.Range(0f, 1f);

				if( changeUpPercTest < chanceToBeBetter )
				{
					bEasyForStuffRatings = true;
					bEasyForLocation = true;
					bEasyForControlRatings = true;
				}
			}

			if( !bEasyForStuffRatings )
			{
				int currentRating = AppManager.Instance.StorageManager.PlayerDataList.getByID( AppManager.Instance.ActiveGame.PitchingTeam.Pitcher ).StuffRating;

				// Ratings above 3 never flip the flags; 3 gives 0.2, 2 gives 0.4, and 1 or lower
				// gives 0.6.
				if( currentRating <= 3 )	// Decent amount of stuff
				{
					float chanceToBeBetter = 0.2f;

					if( currentRating == 3 )
					{
						chanceToBeBetter = 0.2f;
					}
					else if( currentRating == 2 )
					{
						chanceToBeBetter = 0.4f;
					}
					else
					{
						chanceToBeBetter = 0.6f;
					}

					float changeUpPercTest = UnityEngine.Random.Range(0f, 1f);

					if( changeUpPercTest < chanceToBeBetter )
					{
						bEasyForStuffRatings = true;
						bEasyForLocation = true;
						bEasyForControlRatings = true;
					}
				}
			}
		}

		// Hard to beginners
		if( bEasyForStuffRatings ) {
			fastballChance += (fastMovementChance*0.5f);
			changeChance += (fastMovementChance*0.5f);
			fastMovementChance = 0f;
		}
		if( bEasyForLocation ) {
			changeChance += slowMovementChance;
			slowMovementChance = 0f;
		}
		if( bEasyForChangeup ) {
			changeChance += specialChance;
			specialChance = 0f;
		}

		float allPitchChances = fastballChance + fastMovementChance + slowMovementChance + changeChance + specialChance;

		// A weighted roll: each style's weight as a share of allPitchChances is its probability.
		float hitPercennteTest = UnityEngine.Random.Range(0f, allPitchChances);

		EPitchStyle generalPitchType;

		if( hitPercennteTest < fastballChance ) {
			generalPitchType = EPitchStyle.Fastball;
		} else if( hitPercennteTest < fastballChance+fastMovementChance ) {
			generalPitchType = EPitchStyle.FastMovement;
		} else if( hitPercennteTest < fastballChance+fastMovementChance+slowMovementChance ) {
			generalPitchType = EPitchStyle.SlowMovement;
		} else if( hitPercennteTest < fastballChance+fastMovementChance+slowMovementChance+changeChance ) {
			generalPitchType = EPitchStyle.Change;
		} else {
			generalPitchType = EPitchStyle.Special;
		}

		// Ensure has it
		if( (generalPitchType == EPitchStyle.Fastball && !bAnyRegular) ||
		    (generalPitchType == EPitchStyle.FastMovement && !bAnyFastMvmt) ||
		    (generalPitchType == EPitchStyle.SlowMovement && !bAnySlowMvmt) ||
		    (generalPitchType == EPitchStyle.Change && !bAnyChange) ||
		    (generalPitchType == EPitchStyle.Special && !bAnySpecial) ) {
			if( bAnyRegular ) {
				generalPitchType = EPitchStyle.Fastball;
			} else if( bAnyFastMvmt ) {
				generalPitchType = EPitchStyle.FastMovement;
			} else if( bAnySlowMvmt ) {
				generalPitchType = EPitchStyle.SlowMovement;
			} else if( bAnyChange ) {
				generalPitchType = EPitchStyle.Change;
			} else {
				generalPitchType = EPitchStyle.Special;
			}
		}

		// Determine specifically which pitch do it
		int[] correctIndexes = new int[iNumPitches];
		int cachedIndex = 0;

		for( int i=0; i<iNumPitches; i++ )
		{
			if( pitchStyles[i] == generalPitchType )
			{
				correctIndexes[i] = cachedIndex;
				cachedIndex++;
			}
			else
			{
				correctIndexes[i] = -1;
			}
		}

		// Float Range can return its maximum, giving randomIndex equal to cachedIndex; that
		// matches no slot and falls to the first-pitch case below.
		int randomIndex = (int)Mathf.Floor( UnityEngine.Random.Range(0f, (float)cachedIndex) );
		EPitchType pitchType = (EPitchType)(-1);
		EPitchStyle pitchStyle = (EPitchStyle)(-1);

		for( int i=0; i<iNumPitches; i++ )
		{
			if( correctIndexes[i] == randomIndex )
			{
				pitchType = Data.PitchTypes[i];
				pitchStyle = pitchStyles[i];
				break;
			}
		}

		if( pitchType == (EPitchType)(-1) ) {	// If somehow can't find, just pick first one
			pitchType = Data.PitchTypes[0];
			pitchStyle = pitchStyles[0];
		}

		// Before finish, if easy, ensure certain behavior happens
		if( bEasyForControlRatings )
		{
			if( generalPitchType == EPitchStyle.Fastball )											{		// Ensure Fastball
				if( pitchType != EPitchType.Fastball ) {		pitchType = EPitchType.Fastball; 		}
			}
			if( generalPitchType == EPitchStyle.Change )												{		// Ensure Changeup
				if( pitchType != EPitchType.Changeup ) {		pitchType = EPitchType.Changeup; 		}
			}
		}
		// Only in the 6–17 band: a pitch off the middle that is neither fastball nor changeup
		// becomes a fastball 30% of the time, otherwise a changeup.
		if( bEasyForStrikeout && (currentVerticalTarget != EVerticalTarget.Medium || currentHorizontalTarget != EHorizontalTarget.Center ) ) // Ensure right generic pitch if not targeting middle
		{
			if (pitchType != EPitchType.Fastball && pitchType != EPitchType.Changeup)
			{
				if (UnityEngine.Random.Range(0f, 1f) < 0.3f)
				{
					pitchType = EPitchType.Fastball;
				}
				else
				{
					pitchType = EPitchType.Changeup;
				}
			}
		}
		// Only in the first band: a second fastball in a row becomes a changeup; previousPitch
		// holds the pitch before this call.
		if( bEasyForCheckSwing )
		{
			if (pitchType == EPitchType.Fastball && previousPitch == pitchType)   // Ensure Varied pitches
			{
				pitchType = EPitchType.Changeup;
			}

		}

		// Ensure Pitcher Not Too Tired
		TeamData pitchingTeamData;

		// The home team pitches in the top half and the visitors in the bottom half.
		if (AppManager.Instance.ActiveGame.Scoreboard.InningHalf == EInningHalf.Top)
		{
			pitchingTeamData = AppManager.Instance.ActiveGame.HomeTeam;
		}
		else
		{
			pitchingTeamData = AppManager.Instance.ActiveGame.VisitingTeam;
		}

		BaseballSim.EPitcherFatigue pitcherFatigue = GameplayManager.Instance.baseballSim.GetPitcherFatigueForTeamsCurrentPitcher(pitchingTeamData);

		if (pitcherFatigue == BaseballSim.EPitcherFatigue.Exhausted || pitcherFatigue == BaseballSim.EPitcherFatigue.Dying)
		{
			// With more than one ball, an exhausted or dying pitcher is forced 75% of the time to
			// a fastball or a changeup, depending on which fatigue level it is.
			if (UnityEngine.Random.Range(0f, 1f) < 0.75 && cachedBalls > 1)
			{
				if (pitcherFatigue == BaseballSim.EPitcherFatigue.Exhausted)
				{
					pitchType = EPitchType.Fastball;
				}
				else
				{
					pitchType = EPitchType.Changeup;
				}
			}
		}

		// Assign pitch type
		currentPitch = pitchType;

		// Ensure High Pitch is Limited
		if( (pitchStyle == EPitchStyle.SlowMovement || pitchStyle == EPitchStyle.Change) && currentVerticalTarget == EVerticalTarget.VeryHigh ) {
			if( UnityEngine.Random.Range(0f, 1f) < 0.75f )
			{
				currentVerticalTarget = EVerticalTarget.VeryLow;
			}
		}
	}

	/// <summary>
	/// Step 0 always gives a changeup down the middle. Step 1 shows fastball and changeup, throwing
	/// outside at 0-0 and 1-1. Later steps throw a breaking pitch low and far left while balls plus
	/// strikes is below two, then a fastball down the middle.
	/// </summary>
	public void DetermineTutorialPitchTypeAndTarget() {
		int tutorialStep = AppManager.Instance.ActiveGame.TutorialStep;

		if( tutorialStep == 0 ) {
			currentPitch = EPitchType.Changeup;

			// Make in the zone, so they can hit it
			currentVerticalTarget = EVerticalTarget.Medium;
			currentHorizontalTarget = EHorizontalTarget.Center;
		} else if( tutorialStep == 1 ) {
			// Let player see different pitch types, before showing everything
			if( AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 || UnityEngine.Random.Range(0f, 1f) < 0.33f ) {
				currentPitch = EPitchType.Fastball;
			} else {
				currentPitch = EPitchType.Changeup;
			}

			// Either first pitch or second pitch and changeup is last pitch, throw it outside zone!
			if( (AppManager.Instance.ActiveGame.Scoreboard.Strikes == 0 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 0) ||
				(AppManager.Instance.ActiveGame.Scoreboard.Strikes == 1 && AppManager.Instance.ActiveGame.Scoreboard.Balls == 1) ) {
				if( UnityEngine.Random.Range(0f, 1f) < 0.5f ) {
					currentHorizontalTarget = EHorizontalTarget.FarLeft;
				} else {
					currentHorizontalTarget = EHorizontalTarget.FarRight;
				}

				if( UnityEngine.Random.Range(0f, 1f) < 0.5f ) {
					currentVerticalTarget = EVerticalTarget.VeryHigh;
				} else {
					currentVerticalTarget = EVerticalTarget.VeryLow;
				}
			} else {
				currentVerticalTarget = EVerticalTarget.Medium;
				currentHorizontalTarget = EHorizontalTarget.Center;
			}
		} else {    // Slider or curveball

			// Either first pitch or second pitch and changeup is last pitch, throw it outside zone!
			if( 	(AppManager.Instance.ActiveGame.Scoreboard.Balls+AppManager.Instance.ActiveGame.Scoreboard.Strikes) < 2 ) {
				if( AppManager.Instance.ActiveGame.Scoreboard.Balls == 0 || AppManager.Instance.ActiveGame.Scoreboard.Balls == 1 ) {
					currentPitch = EPitchType.Curve;
				} else {
					currentPitch = EPitchType.Slider;
				}
				currentHorizontalTarget = EHorizontalTarget.FarLeft;
				currentVerticalTarget = EVerticalTarget.VeryLow;
			} else {
				currentPitch = EPitchType.Fastball;
				currentVerticalTarget = EVerticalTarget.Medium;
				currentHorizontalTarget = EHorizontalTarget.Center;
			}
		}
	}

	/// <summary>
	/// Overwrites the whole result of determinePitchTypeAndTarget: a very high fastball to FarRight
	/// for a right-handed batter, or FarLeft otherwise.
	/// </summary>
	public void OverridePitchTypeAndTargetForWildPitch( Batter batter )
	{
		if( batter.Handedness == EHandedness.Right )
		{
			currentHorizontalTarget = EHorizontalTarget.FarRight;
		} else {
			currentHorizontalTarget = EHorizontalTarget.FarLeft;
		}
		currentVerticalTarget = EVerticalTarget.VeryHigh;
		currentPitch = EPitchType.Fastball;
	}

	/// <summary>
	/// Aims at the side opposite the wild-pitch case at middle height; only fastball and
	/// fast-movement styles are kept, and every other style becomes a fastball.
	/// </summary>
	public void OverridePitchTypeAndTargetForHitByPitch( Batter batter )
	{
		if( batter.Handedness == EHandedness.Right )
		{
			currentHorizontalTarget = EHorizontalTarget.FarLeft;
		} else {
			currentHorizontalTarget = EHorizontalTarget.FarRight;
		}
		currentVerticalTarget = EVerticalTarget.Medium;

		EPitchStyle pitchStyle = TrajectoryManager.pitchData[(int)currentPitch].pitchStyle;

		// Don't throw a breaking ball too close, it's too slow
		if( pitchStyle != EPitchStyle.Fastball && pitchStyle != EPitchStyle.FastMovement ) {
			currentPitch = EPitchType.Fastball;
		}
	}

	/// <summary>
	/// Same side as the wild pitch but very low; only a changeup is swapped for a fastball, and
	/// other pitches stay.
	/// </summary>
	public void OverridePitchTypeAndTargetForPassedBall( Batter batter )
	{
		if( batter.Handedness == EHandedness.Right )
		{
			currentHorizontalTarget = EHorizontalTarget.FarRight;
		} else {
			currentHorizontalTarget = EHorizontalTarget.FarLeft;
		}
		currentVerticalTarget = EVerticalTarget.VeryLow;

		// Don't throw a breaking ball too close, it's too slow
		if( currentPitch == EPitchType.Changeup ) {
			currentPitch = EPitchType.Fastball;
		}
	}

	/// <summary>
	/// Only Stretch and Windup arm the timer; in the Pickoff state the callback is stored but
	/// nothing schedules it until a later timer crosses zero.
	/// </summary>
	public void StartThrowPitch( System.Action throwCallback )
	{
		// Play animation
		switch (deliveryType)
		{
			case EDeliveryType.Stretch:
				PlayAnimation("Base.StretchThrow");
				throwTimer = STRETCH_THROW_TIME;
				break;
			case EDeliveryType.Windup:
				PlayAnimation("Base.WindupThrow");
				throwTimer = WINDUP_THROW_TIME;
				break;
		}

		onThrowBall = throwCallback;
	}

	/// <summary>
	/// Nothing shown here clears this bool or the one in Sorrow.
	/// </summary>
	public void Celebrate() {
		ModelInfo.Animator.SetBool( "PitcherCheer", true );
	}

	public void Sorrow() {
		ModelInfo.Animator.SetBool( "PitcherDiscourage", true );
	}

	/// <summary>
	/// currentAnimationId comes from Player; this is true only while either idle state from
	/// SetDeliveryType is playing.
	/// </summary>
	public bool IsInIdle()
	{
		if (currentAnimationId == IdleAnimIdLeft || currentAnimationId == IdleAnimIdRight)
		{
			return true;
		}

		return false;
	}
}
