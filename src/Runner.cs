/*
 * Drives a base runner through a first-in, first-out queue of movement, waiting, facing and flag
 * tasks. Callers queue tasks through the Queue methods. Each frame Update does per-state work,
 * asks IsCurrentTaskFinished whether the current task is done, and if so AdvanceTasksQueue pops
 * the next entry and OnNewState starts it. At most one task is started per frame, so instant tasks
 * such as facing changes each take a frame. The static ball flags are shared by every runner, and
 * finished base runs write into FieldingManager.currentManOnBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class Runner : Player
{
	/// <summary>
	/// Base the runner idles at; only Init and InitPosition set it, so queued runs do not change
	/// it.
	/// </summary>
	protected int		currentBase;
	/// <summary>
	/// Updated when a base run or dive finishes; OnNewState gives a run an acceleration of 45 while
	/// this is 0.
	/// </summary>
	public    int		lastBaseTouched;
	
	/// <summary>
	/// Set by OnNewState when a DelayTime task starts; read by IsCurrentTaskFinished.
	/// </summary>
	private   float		delayStartTime;
	
	/// <summary>
	/// Static, so one assignment releases every runner waiting in DelayUntilBallCaught or
	/// DelayUntilBallDropsIn; nothing in this class clears them.
	/// </summary>
	public static bool bBallCaught = false;
	public static bool bBallDroppedIn = false;

	/// <summary>
	/// Index into FieldingManager.BaseRunningTrajectory of the point the rounding run is heading
	/// to.
	/// </summary>
	protected int 		baseRunningCurvePosLast;
	
	protected float 	baseRunningAccel;

	/// <summary>
	/// One queued task; speed is compared with 35 in OnNewState to tell fast from slow, and
	/// duration serves both as DelayTime length and as the instant flag for FaceRunningDirection.
	/// </summary>
	protected class StateInfo{
		public RunnerState	state;
		public float		speed;
		public int 			targetBase;
		public float		duration;
		public bool			slide;
		public bool			stopOnTarget;
		
		public StateInfo(RunnerState state, float speed, int targetBase, float duration, bool slide = false, bool stopOnTarget = false)
		{
			this.state 			= state;		
			this.speed 			= speed;
			this.targetBase 	= targetBase;
			this.duration 		= duration;
			this.slide			= slide;
			this.stopOnTarget   = stopOnTarget;
		}
	}
	
	/// <summary>
	/// Pending tasks; index 0 runs next and new tasks go on the end.
	/// </summary>
	List<StateInfo> statesQueue = new List<StateInfo>();
	/// <summary>
	/// Task being run; null until Init, and Update does nothing while it is null.
	/// </summary>
	protected StateInfo currentState;
	
	/// <summary>
	/// Keeps the slide or dive animation from restarting each frame; only Init and InitPosition
	/// clear it, so at most one plays between those calls.
	/// </summary>
	protected bool slideStarted = false;

	/// <summary>
	/// Set true by Init, InitPosition and SetImportantFlag tasks; cleared by RemoveImportantFlag
	/// tasks and whenever the queue runs dry.
	/// </summary>
	protected bool isImportant;
	public bool IsImportant{
	get{return isImportant;}
	}

		
	/// <summary>
	/// Unless MEDIUM_SPEED equals 35, OnNewState treats this as a slow run and uses acceleration
	/// 12, or 45 while lastBaseTouched is 0.
	/// </summary>
	public void QueueBatterRunToBaseALittleSlowerThanNormal()
	{
		statesQueue.Add( new StateInfo( RunnerState.RunToBaseStraight, MEDIUM_SPEED, 1, 0.0f, false, false ) );
	}



//  bases:
//
//	0 = home
//  1 = first base
//  2 = second base
//  3 = third base
//
		
	public void QueueRunToBase(int targetBase, bool bFast, bool bSlide = false, bool bStopOnTarget = true)
	{
		// A sliding run always ends on the base; the slide check in IsCurrentTaskFinished also
		// waits for the Base.Idle animation.
		if(bSlide)
		{
			bStopOnTarget = true;
		}

		// 35 and 17 are the only two speeds used; OnNewState picks acceleration by testing for
		// exactly 35.
		if(bFast)
		{
			statesQueue.Add( new StateInfo( RunnerState.RunToBaseStraight, 35.0f, targetBase, 0.0f, bSlide, bStopOnTarget) );
		}
		else
		{
			statesQueue.Add( new StateInfo( RunnerState.RunToBaseStraight, 17.0f, targetBase, 0.0f, bSlide, bStopOnTarget) );
		}
	}

	public void QueueRunToBaseWithSuperAcceleration(int targetBase, bool bSlide = false, bool bStopOnTarget = true)
	{
		if(bSlide)
		{
			bStopOnTarget = true;
		}

		// Started by OnNewState with acceleration 35 instead of the usual fast value, unless
		// lastBaseTouched is 0.
		statesQueue.Add( new StateInfo( RunnerState.RunToBaseStraightWithSuperAcceleration, 35.0f, targetBase, 0.0f, bSlide, bStopOnTarget) );
	}


	
	public void QueueRunToBaseWithAlmostSuperAcceleration(int targetBase, bool bSlide = false, bool bStopOnTarget = true)
	{
		if(bSlide)
		{
			bStopOnTarget = true;
		}
		
		// Same as the super version but with acceleration 22.
		statesQueue.Add( new StateInfo( RunnerState.RunToBaseStraightWithAlmostSuperAcceleration, 35.0f, targetBase, 0.0f, bSlide, bStopOnTarget) );
	}

	/// <summary>
	/// Follows FieldingManager.BaseRunningTrajectory point by point instead of a straight line;
	/// Update advances the points.
	/// </summary>
	public void QueueRunToBaseWithRounding(int targetBase, bool bFast, bool bSlide = false, bool bStopOnTarget = true)
	{
		if(bSlide)
		{
			bStopOnTarget = true;
		}
		
		if(bFast)
		{
			statesQueue.Add( new StateInfo( RunnerState.RunToBaseWithRounding, 35.0f, targetBase, 0.0f, bSlide, bStopOnTarget) );
		}
		else
		{
			statesQueue.Add( new StateInfo( RunnerState.RunToBaseWithRounding, 17.0f, targetBase, 0.0f, bSlide, bStopOnTarget) );
		}
	}

	/// <summary>
	/// Runs to the target base like a straight run and marks it occupied when done.
	/// </summary>
	public void QueueGetReadyToTagUpFromBase(int targetBase, bool bFast)
	{
		if(bFast)
		{
			statesQueue.Add( new StateInfo( RunnerState.ReadyToTagUpFromBase, 35.0f, targetBase, 0.0f) );
		}
		else
		{
			statesQueue.Add( new StateInfo( RunnerState.ReadyToTagUpFromBase, 17.0f, targetBase, 0.0f) );
		}
	}

	/// <summary>
	/// The target base is copied from the last queued task so GetLastTargetBase keeps working for
	/// later entries.
	/// </summary>
	public void QueueDelay(float duration)
	{
		statesQueue.Add( new StateInfo( RunnerState.DelayTime, 0.0f, GetLastTargetBase(), duration, false, false) );
	}
	
	/// <summary>
	/// Stops the runner on start and waits for the static bBallCaught flag.
	/// </summary>
	public void QueueDelayUntilBallCaught()
	{
		statesQueue.Add( new StateInfo( RunnerState.DelayUntilBallCaught, 0.0f, GetLastTargetBase(), 0.0f) );
	}

	public void QueueDelayUntilBallDropsIn()
	{
		statesQueue.Add( new StateInfo( RunnerState.DelayUntilBallDropsIn, 0.0f, GetLastTargetBase(), 0.0f) );
	}

	/// <summary>
	/// Turns the last queued movement into a run-through so the runner keeps its speed and then
	/// slows gradually.
	/// </summary>
	public void QueueGradualStop()
	{
		statesQueue.Add( new StateInfo( RunnerState.GradualStop, 0.0f, GetLastTargetBase(), 0.0f) );
		
		// Walks backwards; non-movement entries, including the GradualStop just added, hit default
		// and continue, and the first movement entry found is changed before the loop breaks.
		for(int i = statesQueue.Count-1; i >= 0; --i)
		{
			switch(statesQueue[i].state)
			{
			case RunnerState.RunToBaseStraight:			statesQueue[i].stopOnTarget = false; break;
			case RunnerState.RunToBaseStraightWithSuperAcceleration:	statesQueue[i].stopOnTarget = false; break; 
			case RunnerState.RunToBaseWithRounding:		statesQueue[i].stopOnTarget = false; break;
			case RunnerState.GoHalfwayToBase:			statesQueue[i].stopOnTarget = false; break;
			case RunnerState.GoALittleBitTowardBase:	statesQueue[i].stopOnTarget = false; break;
			case RunnerState.ReturnToBench:				statesQueue[i].stopOnTarget = false; break;
			case RunnerState.ReadyToTagUpFromBase:		statesQueue[i].stopOnTarget = false; break;
			case RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:	statesQueue[i].stopOnTarget = false; break; 
			default: continue;
			}
			break;
		}
	}

	/// <summary>
	/// Makes the last queued movement stop on its target, then adds a task that halts the runner.
	/// </summary>
	public void QueueImmediateStop()
	{
		statesQueue.Add( new StateInfo( RunnerState.ImmediateStop, 0.0f, GetLastTargetBase(), 0.0f) );
				
		// Same backward search as QueueGradualStop, but sets stopOnTarget to true.
		for(int i = statesQueue.Count-1; i >= 0; --i)
		{
			switch(statesQueue[i].state)
			{
			case RunnerState.RunToBaseStraight:			statesQueue[i].stopOnTarget = true; break;
			case RunnerState.RunToBaseStraightWithSuperAcceleration:	statesQueue[i].stopOnTarget = true; break; 
			case RunnerState.RunToBaseWithRounding:		statesQueue[i].stopOnTarget = true; break;
			case RunnerState.GoHalfwayToBase:			statesQueue[i].stopOnTarget = true; break;
			case RunnerState.GoALittleBitTowardBase:	statesQueue[i].stopOnTarget = true; break;
			case RunnerState.ReturnToBench:				statesQueue[i].stopOnTarget = true; break;
			case RunnerState.ReadyToTagUpFromBase:		statesQueue[i].stopOnTarget = true; break;
			case RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:	statesQueue[i].stopOnTarget = true; break; 
			default: continue;
			}
			break;
		}
	}

	/// <summary>
	/// Runs to FieldingManager.v3BattingTeamBenchLocation at 17 with acceleration 12.
	/// </summary>
	public void QueueReturnToBench()
	{
		statesQueue.Add( new StateInfo( RunnerState.ReturnToBench, 17.0f, GetLastTargetBase(), 0.0f) );
	}


	/// <summary>
	/// Always stops at the midpoint; OnNewState ignores stopOnTarget for this state.
	/// </summary>
	public void QueueGoHalfwayToBase(int targetBase, bool bFast)
	{
		if(bFast)
		{
			statesQueue.Add( new StateInfo( RunnerState.GoHalfwayToBase, 35.0f, targetBase, 0.0f) );
		}
		else
		{
			statesQueue.Add( new StateInfo( RunnerState.GoHalfwayToBase, 17.0f, targetBase, 0.0f) );
		}
	}

	public void QueueGoALittleBitTowardBase(int targetBase, bool bFast)
	{
		if(bFast)
		{
			statesQueue.Add( new StateInfo( RunnerState.GoALittleBitTowardBase, 35.0f, targetBase, 0.0f) );
		}
		else
		{
			statesQueue.Add( new StateInfo( RunnerState.GoALittleBitTowardBase, 17.0f, targetBase, 0.0f) );
		}
	
		// GoALittleBitTowardBase is not listed, so the entry just added is skipped and the
		// preceding movement entry is set to run through.
		for(int i = statesQueue.Count-1; i >= 0; --i)
		{
			switch(statesQueue[i].state)
			{
			case RunnerState.RunToBaseStraight:			statesQueue[i].stopOnTarget = false; break;
			case RunnerState.RunToBaseStraightWithSuperAcceleration:	statesQueue[i].stopOnTarget = false; break; 
			case RunnerState.RunToBaseWithRounding:		statesQueue[i].stopOnTarget = false; break;
			case RunnerState.GoHalfwayToBase:			statesQueue[i].stopOnTarget = false; break;
			case RunnerState.ReturnToBench:				statesQueue[i].stopOnTarget = false; break;
			case RunnerState.ReadyToTagUpFromBase:		statesQueue[i].stopOnTarget = false; break;
			case RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:	statesQueue[i].stopOnTarget = false; break; 
			default: continue;
			}
			break;
		}
	}

	public void QueueRemoveImportantFlag()
	{
		statesQueue.Add( new StateInfo( RunnerState.RemoveImportantFlag, 0.0f, GetLastTargetBase(), 0.0f) );
	}
	
	public void QueueSetImportantFlag()
	{
		statesQueue.Add( new StateInfo( RunnerState.SetImportantFlag, 0.0f, GetLastTargetBase(), 0.0f) );
	}
	
	public void QueueFaceBall()
	{
		statesQueue.Add( new StateInfo( RunnerState.FaceBall, 0.0f, GetLastTargetBase(), 0.0f) );
	}

	/// <summary>
	/// duration 0 means turn instantly; OnNewState passes 0.0f to SetFacing, otherwise the default
	/// turn is used.
	/// </summary>
	public void QueueFaceRunningDirection(bool instant = false)
	{
		float duration = 1.0f;
		
		if(instant)
		{
			duration = 0.0f;
		}

		statesQueue.Add( new StateInfo( RunnerState.FaceRunningDirection, 0.0f, GetLastTargetBase(), duration) );
	}

	public void QueueFaceHomePlate()
	{
		statesQueue.Add( new StateInfo( RunnerState.FaceHomePlate, 0.0f, GetLastTargetBase(), 0.0f) );
	}

	public void QueueFaceFirstBase()
	{
		statesQueue.Add( new StateInfo( RunnerState.FaceFirstBase, 0.0f, GetLastTargetBase(), 0.0f) );
	}
	
	public void QueueFacePitchingRubber()
	{
		statesQueue.Add( new StateInfo( RunnerState.FacePitchingRubber, 0.0f, GetLastTargetBase(), 0.0f) );
	}

	public void QueueDelayUntilSwingEnd()
	{
		statesQueue.Add( new StateInfo( RunnerState.DelayUntilSwingEnd, 0.0f, GetLastTargetBase(), 0.0f) );
	}

	/// <summary>
	/// Runs at 35 with acceleration 45; Update plays the dive animation within 15 units of the
	/// base.
	/// </summary>
	public void QueueDiveIntoBase(int iBase)
	{
		statesQueue.Add( new StateInfo( RunnerState.DiveIntoBase, 35.0f, iBase, 0.0f) );
	}

	/// <summary>
	/// Finishes when the animation returns to Base.Idle.
	/// </summary>
	public void QueueCelebrate()
	{
		statesQueue.Add( new StateInfo( RunnerState.Celebrate, 0.0f, 0, 0.0f) );
	}


	/// <summary>
	/// Tasks not handled in IsCurrentTaskFinished, such as flag and facing changes, count as
	/// finished on the frame after they start.
	/// </summary>
	public enum RunnerState
	{
		Idle,
		RunToBaseStraight,
		RunToBaseStraightWithSuperAcceleration,
		RunToBaseWithRounding,
		DelayUntilBallCaught,
		DelayUntilBallDropsIn,
		DelayTime,
		GoHalfwayToBase,
		GoALittleBitTowardBase, 
		ImmediateStop,
		GradualStop,
		ReturnToBench,
		ReadyToTagUpFromBase,
		RemoveImportantFlag,
		SetImportantFlag,
		FaceBall,
		FaceRunningDirection,
		FaceHomePlate,
		FaceFirstBase,
		FacePitchingRubber,
		DelayUntilSwingEnd,
		RunToBaseStraightWithAlmostSuperAcceleration,

		DiveIntoBase,
		Celebrate,
	};
	


	/// <summary>
	/// Drops all pending tasks and stops without the flag StopRunning gets elsewhere; target base
	/// becomes currentBase so later queued tasks inherit it.
	/// </summary>
	public void SetIdle()
	{
		statesQueue.Clear();
		StopRunning(false);
		currentState = new StateInfo(RunnerState.Idle, 0.0f, currentBase, 0.0f);
	}

	/// <summary>
	/// Starts idle at home with the runner marked important.
	/// </summary>
	public override void Init(PlayerData data)
	{
		base.Init (data);
		
		currentState = new StateInfo(RunnerState.Idle, 0.0f, 0, 0.0f);
		currentBase = 0;
		lastBaseTouched = 0;
		isImportant = true;
		slideStarted = false;
	}

	/// <summary>
	/// Places the runner at FieldingManager.LeadingPositions for the base; isImportant is set after
	/// SetIdle and is cleared again on the next Update unless tasks are queued first.
	/// </summary>
	public virtual void InitPosition(int baseIndex)
	{
		currentBase = baseIndex;
		base.InitPosition(FieldingManager.LeadingPositions [baseIndex]);
		SetIdle();
		isImportant = true;
		lastBaseTouched = baseIndex;
		slideStarted = false;
	}

	// Update is called once per frame
	public override void Update () 
	{
		// Order matters: per-state movement, then the slide check, then completion, so a task
		// started this frame is checked on the next one.
		base.Update ();
		
		if(currentState == null)
		{
			return;
		}
		
		switch (currentState.state) 
		{
			case RunnerState.RunToBaseWithRounding: 
			{				
				// Each time the previous RunTo ends, aim at the next trajectory point until the
				// end index for the target base is reached.
				if (currentRunningTaskFinished && baseRunningCurvePosLast < FieldingManager.Base_Running_End_Index [currentState.targetBase]) 
				{
					baseRunningCurvePosLast++;
					// Only the final point may stop the runner, e.g. start 10, end 14: points 11
					// to 13 run through and point 14 stops if stopOnTarget is set.
					bool bStopOnRunToTarget = (baseRunningCurvePosLast == FieldingManager.Base_Running_End_Index [currentState.targetBase] && currentState.stopOnTarget);
					RunTo (FieldingManager.BaseRunningTrajectory [baseRunningCurvePosLast],
						currentState.speed, MAX_ACCEL_FEET_PER_SECOND_FAST,0.0f,bStopOnRunToTarget);

					if(bStopOnRunToTarget && currentState.slide)
					{
						// A sliding rounding run brakes hard only on its last leg.
						SetDecelerationRate (80.0f);
					}

				}
				break;
			}
			case RunnerState.DiveIntoBase: 
			{
				// Squared distance against 15 * 15 avoids a square root; the dive plays once
				// within 15 units of the base.
				if ((cachedTransform.position - FieldingManager.RunnerBasePositions [currentState.targetBase]).sqrMagnitude < (15 * 15) && !slideStarted) 
				{
					PlayAnimation ( "Base.DiveDive");
					slideStarted = true;
				}
				break;
			}		
		}
	

		// Applies to any sliding run; 17 * 17 means the slide starts within 17 units of the target
		// base.
		if(currentState.slide)
		{
			if ((cachedTransform.position - FieldingManager.RunnerBasePositions [currentState.targetBase]).sqrMagnitude < (17 * 17) && !slideStarted) 
			{
				PlayAnimation ( "Base.Slide");
				slideStarted = true;
				AppManager.Instance.GameSoundManager.PlayPlayerSlide( cachedTransform.position );
			}
		}
	
		// Completion is checked even for Idle, which counts as finished, so an idle runner polls
		// the queue every frame.
		if(IsCurrentTaskFinished())
		{
			AdvanceTasksQueue();
		}
	}
	
	/// <summary>
	/// Returns true by default, so only states listed here can hold the queue.
	/// </summary>
	bool IsCurrentTaskFinished()
	{

		bool bRes = true;
		switch (currentState.state) 
		{
		case RunnerState.DelayTime: 
			{
				// Strictly greater, so even a zero delay waits at least one frame.
				if(Time.time > delayStartTime + currentState.duration)
				{
					bRes = true;
				}
				else
				{
					bRes = false;
				}
				break;
			}

		case RunnerState.DelayUntilBallCaught:
			{
				if(bBallCaught)
				{
					bRes = true;
				}
				else
				{
					bRes = false;
				}

				break;
			}

		case RunnerState.DelayUntilBallDropsIn:
		{
			if(bBallDroppedIn)
			{
				bRes = true;
			}
			else
			{
				bRes = false;
			}
			
			break;
		}
		case RunnerState.RunToBaseStraight:
		case RunnerState.RunToBaseStraightWithSuperAcceleration:
		case RunnerState.RunToBaseWithRounding:
		case RunnerState.ReadyToTagUpFromBase:
		case RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:
		{
			// Finishing a base run records the base as touched and marks it occupied in
			// FieldingManager.currentManOnBase.
			if(!currentState.slide)
			{
				if (currentRunningTaskFinished) 
				{
					lastBaseTouched = currentState.targetBase;
					FieldingManager.currentManOnBase [currentState.targetBase] = true;
					bRes = true;
				}
				else
				{
					bRes = false;
				}
			}
			else
			{
				// A slide is done only when the run has ended and the slide animation has returned
				// to Base.Idle.
				if (currentRunningTaskFinished && currentAnimationId == Animator.StringToHash ("Base.Idle")) 
				{
					FieldingManager.currentManOnBase [currentState.targetBase] = true;
					lastBaseTouched = currentState.targetBase;
					bRes = true;
				}
				else
				{
					bRes = false;
				}
			}	
			break;
		}
			
		case RunnerState.GoHalfwayToBase:
			{
				if(currentRunningTaskFinished)
				{
					bRes = true;
				}
				else
				{
					bRes = false;
				}
				break;
			}
		case RunnerState.GoALittleBitTowardBase:
		{
			if(currentRunningTaskFinished)
			{
				bRes = true;
			}
			else
			{
				bRes = false;
			}
			break;
		}
		// Both stops wait until currentSpeed reaches exactly 0.
		case RunnerState.ImmediateStop:
		case RunnerState.GradualStop:
		{
			if(currentSpeed == 0.0f)
			{
				bRes = true;
			}
			else
			{
				bRes = false;
			}

			break;
		}

		case RunnerState.ReturnToBench:
		{
			if(currentRunningTaskFinished)
			{
				bRes = true;
			}
			else
			{
				bRes = false;
			}

			break;
		}

		

			
		// Stays finished unless a swing animation is playing, so with no swing running it ends
		// immediately.
		case RunnerState.DelayUntilSwingEnd:
			
			if( currentAnimationId == Animator.StringToHash("Base.RightSwing") ||
			    currentAnimationId == Animator.StringToHash("Base.LeftSwing")  )
			{
				bRes = false;
			}
				
			
			break;

		// A dive marks the base the same way as a run.
		case RunnerState.DiveIntoBase:
		{
		
			if(currentRunningTaskFinished)
			{
				lastBaseTouched = currentState.targetBase;
				FieldingManager.currentManOnBase[ currentState.targetBase ]  = true;
				bRes = true;
			}
			else
			{
				bRes = false;
			}	
			
			break;
			
		}	

		case RunnerState.Celebrate:
			if(currentAnimationId == Animator.StringToHash("Base.Idle"))
			{
				bRes = true;
			}
			else
			{
				bRes = false;
			}
			break;

		default: 
			{
				bRes = true;
				break;
			}
		}
		
		return bRes;
	}

	/// <summary>
	/// With nothing queued the runner goes idle and loses its important flag; OnNewState still runs
	/// for the new Idle state and does nothing.
	/// </summary>
	void AdvanceTasksQueue()
	{
		if(statesQueue.Count > 0)
		{
			currentState = statesQueue[0];
			statesQueue.RemoveAt(0);
		}
		else
		{
			SetIdle();
			isImportant = false;
		}
		
		OnNewState();
	}

	void OnNewState()
	{
		switch(currentState.state)
		{		
		case RunnerState.DelayTime:
		{
			delayStartTime = Time.time;
			break;
		}
		case RunnerState.RunToBaseStraight:
		case RunnerState.RunToBaseStraightWithSuperAcceleration:
		case RunnerState.ReadyToTagUpFromBase:
		case RunnerState.RunToBaseStraightWithAlmostSuperAcceleration:
		{
			float accel;
			
			// Fast runs: 35 for super, 22 for almost super, MAX_ACCEL_FEET_PER_SECOND_FAST
			// otherwise; slow runs 12.
			if(currentState.speed == 35.0f)
			{
			
				if(currentState.state == RunnerState.RunToBaseStraightWithSuperAcceleration)
				{
					accel = 35.0f;
				}
				else if(currentState.state == RunnerState.RunToBaseStraightWithAlmostSuperAcceleration)
				{
					accel = 22.0f;
				}
				else
				{
					accel = MAX_ACCEL_FEET_PER_SECOND_FAST;
				}
			}
			else
			{

				accel = 12.0f;
			}

			// Runs from home override that choice, e.g. a super run from home gets 45 rather than
			// 35.
			if(lastBaseTouched == 0)
			{
				accel = 45.0f;
			}

					
			// The slide deceleration of 80 is set after RunTo so it replaces whatever RunTo set.
			RunTo (FieldingManager.RunnerBasePositions [currentState.targetBase], currentState.speed, accel, 0.0f, currentState.stopOnTarget);

			if(currentState.slide)
			{
				SetDecelerationRate (80.0f);
			}

			break;
		}
		case RunnerState.RunToBaseWithRounding:		
		{
			float accel;
			if (currentState.speed == 35.0f) 
			{
				accel = MAX_ACCEL_FEET_PER_SECOND_FAST;
			}
			else
			{
				accel = 12.0f;
			}
			// Only the first trajectory point is targeted here; Update moves through the rest.
			baseRunningCurvePosLast = FieldingManager.Base_Running_Start_Index [currentState.targetBase];

			if(lastBaseTouched == 0)
			{
				accel = 45.0f;
			}

			RunTo (FieldingManager.BaseRunningTrajectory [baseRunningCurvePosLast], currentState.speed, accel, 0.0f);
			break;
		}
		case RunnerState.GoHalfwayToBase:  
		{
			Vector3 vPosition;
			// Index 4 is used with index 3 for home so targetBase-1 never becomes -1; target 2
			// gives the midpoint of entries 2 and 1.
			if(currentState.targetBase == 0)
			{
				vPosition = ( FieldingManager.RunnerBasePositions[4] + FieldingManager.RunnerBasePositions[3] ) * 0.5f;
			}
			else
			{
				vPosition = ( FieldingManager.RunnerBasePositions[currentState.targetBase] + FieldingManager.RunnerBasePositions[currentState.targetBase-1]) * 0.5f;
			}
			
			float speed;
			float accel;
			if (currentState.speed == 35.0f) 
			{
				speed = 35.0f;
				accel = MAX_ACCEL_FEET_PER_SECOND_FAST;
			}
			else
			{
				speed = 17.0f;
				accel =  12.0f;
			}
			
			RunTo (vPosition, speed, accel, 0.0f, true);
			
			break;
		}
			
		case RunnerState.GoALittleBitTowardBase:  
		{
			Vector3 vPosition = FieldingManager.ALittleBitTowardBase[currentState.targetBase];

			float speed;
			float accel;
			if (currentState.speed == 35.0f) 
			{
				speed = 35.0f;
				accel = MAX_ACCEL_FEET_PER_SECOND_FAST;
			}
			else
			{
				speed = 17.0f;
				accel =  12.0f;
			}
			
			RunTo (vPosition, speed, accel, 0.0f, true);	
			
			break;
		}
		
		case RunnerState.DelayUntilBallCaught:
		case RunnerState.DelayUntilBallDropsIn:
		{
			StopRunning (true ) ;

			break;
		}

		case RunnerState.GradualStop:
		{

		// Aims 100 units ahead at the current speed without stopping, then brakes gradually;
		// IsCurrentTaskFinished waits for speed 0.
		RunTo(cachedTransform.position + currentDirection * 100.0f, currentSpeed, currentAccel,0.0f, false);	
		StopRunningGradual();

			break;
		}
		case RunnerState.ImmediateStop : 
		{
			StopRunning(true);

			break;
		}

		case RunnerState.ReturnToBench: 
		{
			// Always stops at the bench; stopOnTarget changes by the stop queue methods have no
			// effect here.
			RunTo (FieldingManager.v3BattingTeamBenchLocation, 17.0f, 12.0f,0.0f, true);
			
			break;
		}
			
		case RunnerState.RemoveImportantFlag : 
		{
			isImportant = false;
			break;
		}
		
		case RunnerState.SetImportantFlag : 
		{
			isImportant = true;
			break;
		}
		
		case RunnerState.FaceBall: 
		{
			SetFacing( FacingState.FaceBall );
			break;
		}
		
		case RunnerState.FaceRunningDirection: 
		{
			// Zero duration marks the instant turn queued by QueueFaceRunningDirection(true).
			if(currentState.duration == 0.0f)
			{
				SetFacing(FacingState.FaceRunDirection, 0.0f );
			}
			else
			{
				SetFacing(FacingState.FaceRunDirection );
			}
			break;
		}
		
		case RunnerState.FaceHomePlate: 
		{
			SetFacing(FacingState.FaceHomePlate);
			break;
		}
		
		case RunnerState.FaceFirstBase: 
		{
			SetFacing(FacingState.FaceFirstBase );
			break;
		}
		
		case RunnerState.FacePitchingRubber: 
		{
			SetFacing(FacingState.FacePitchingRubber );
			break;
		}
				
		case RunnerState.DiveIntoBase: 
		{
			
			// The target is the plain base position at full speed with acceleration 45, and facing
			// follows the run.
			RunTo (FieldingManager.RunnerBasePositions [currentState.targetBase], 35.0f, 45.0f, 0.0f, false, true);
			SetFacing(FacingState.FaceRunDirection);
		
			break;
		}
		
		case RunnerState.Celebrate: 
		{
			CrossfadeAnimation ("Base.SafeCelebration", 0.2f);
			break;
		}
		
		default: break;
		}
	}

	/// <summary>
	/// Returns the target of the newest queued task, or of the current one if nothing is queued;
	/// currentState must be set by then, as Init does.
	/// </summary>
	int GetLastTargetBase()
	{
		if( statesQueue.Count > 0 )
		{
			return statesQueue[statesQueue.Count-1].targetBase;
		}
		else
		{
			// With an empty queue, tasks queued during a run inherit that run's target base.
			return currentState.targetBase;
		}
	}
}
