/*
 * Adds bat handling to a runner model: it chooses the left or right batting rig, keeps the bat
 * attached to a wrist pivot, and plays the matching idle, swing, bunt and hit-by-pitch animations.
 * Once the batter starts running to a base, Update counts down half a second and then releases the
 * bat to physics. Stop and SetHandedness reattach it.
 */
using System;
using UnityEngine;

public class Batter : Runner
{
	[Serializable]
	public class BatterData
	{
		public GameObject	root;
		public Transform	batPivot;
		public Bat			bat;
	}

	private EHandedness handedness;
	public BatterData[] batters;
	public GameObject batModel;
	public Rigidbody batRigidbody;

	/// <summary>
	/// Stored hashes let IsInIdle compare against the current animation id without rehashing each
	/// call.
	/// </summary>
	int IdleAnimIdLeft = Animator.StringToHash("Base.LeftBatIdle");
	int IdleAnimIdRight = Animator.StringToHash("Base.RightBatIdle");

	public EHandedness Handedness
	{
		get { return handedness; }
	}

	private Bat bat;
	public Bat Bat
	{
		get { return this.bat; }
	}

	float batDropTimer;

	protected override void Awake()
	{
		base.Awake();
		this.batRigidbody = this.batModel.GetComponent<Rigidbody>();
	}

	public override void UpdateAccessories()
	{
		base.UpdateAccessories();
		// Slot 0 follows the left wrist and slot 1 the right wrist, matching the (int)handedness
		// index used by SetHandedness and TakeBat.
		this.batters[0].batPivot = ModelInfo.LeftWrist;
		this.batters[1].batPivot = ModelInfo.RightWrist;

		TakeBat();
	}

	public override void Init(PlayerData data)
	{
		base.Init(data);
		this.batModel.SetActive(false);
	}

	public override void Stop()
	{
		base.Stop();

		batDropTimer = 0;
		TakeBat();
	}

	public override void InitPosition(int baseIndex)
	{
		base.InitPosition(baseIndex);

		// At home plate the batter is moved again to the box for his handedness.
		if (baseIndex == 0)
		{
			if (this.handedness == EHandedness.Left)
			{
				base.InitPosition(FieldingManager.BatterLeftHandedPosition);
			}
			else
			{
				base.InitPosition(FieldingManager.BatterRightHandedPosition);
			}
		}
	}

	/// <summary>
	/// Shows only the rig indexed by (int)hand, hands its bat the same handedness, returns the bat
	/// to the wrist, and mirrors the hat for lefties before playing the idle pose.
	/// </summary>
	public void SetHandedness(EHandedness hand)
	{
		this.handedness = hand;
		int index = (int)hand;

		for (int i = 0; i < this.batters.Length; ++i)
		{
			this.batters[i].root.SetActive(false);
		}

		this.batDropTimer = 0;
		this.batters[index].root.SetActive(true);

		this.bat = this.batters[index].bat;
		this.bat.SetHandedness(hand);

		this.batRigidbody.isKinematic = true;
		TakeBat();

		if (this.handedness == EHandedness.Left)
		{
			if (hatInstance != null)
			{
				hatInstance.transform.localScale = new Vector3(-1, 1, 1);
			}

			PlayAnimation("Base.LeftBatIdle");

			ModelInfo.Animator.SetBool("Leftie", true);
		}
		else
		{
			if (hatInstance != null)
			{
				hatInstance.transform.localScale = Vector3.one;
			}
			PlayAnimation("Base.RightBatIdle");
			ModelInfo.Animator.SetBool("Leftie", false);
		}

		InitBatPosition();
	}

	public void InitBatPosition()
	{
		this.bat.InitPosition();
	}

	public void StartBunt()
	{
		this.bat.InitPosition();
		this.bat.StartBunt();

		if (this.handedness == EHandedness.Left)
		{
			PlayAnimation("Base.LeftBunt");
		}
		else
		{
			PlayAnimation("Base.RightBunt");
		}
	}

	public void StartSwing()
	{
		this.bat.InitPosition();
		this.bat.StartSwing();

		if (this.handedness == EHandedness.Left)
		{
			PlayAnimation("Base.LeftSwing");
		}
		else
		{
			PlayAnimation("Base.RightSwing");
		}
	}

	/// <summary>
	/// Unparenting and turning off isKinematic lets the rigidbody fall freely; TakeBat reverses
	/// both.
	/// </summary>
	public void DropBat()
	{
		this.batModel.transform.parent = null;
		this.batRigidbody.isKinematic = false;
	}

	/// <summary>
	/// Local position, rotation and scale are reset so the bat sits on the wrist pivot exactly.
	/// </summary>
	public void TakeBat()
	{
		this.batRigidbody.isKinematic = true;
		this.batModel.transform.parent = this.batters[(int)this.handedness].batPivot;

		this.batModel.transform.localPosition = Vector3.zero;
		this.batModel.transform.localRotation = Quaternion.identity;
		this.batModel.transform.localScale = Vector3.one;
		this.batModel.SetActive(true);
	}

	public override void Update()
	{
		base.Update();

		if (this.currentState == null)
		{
			return;
		}

		// Counts down a pending drop and releases the bat when it reaches zero.
		if (this.batDropTimer > 0)
		{
			this.batDropTimer -= Time.deltaTime;
			if (this.batDropTimer <= 0)
			{
				this.batDropTimer = 0;
				DropBat();
			}
		}

		if (currentState.state == RunnerState.RunToBaseStraight ||
			currentState.state == RunnerState.RunToBaseStraightWithSuperAcceleration ||
			currentState.state == RunnerState.RunToBaseWithRounding)
		{
			// The drop is armed only while the bat is still held; once dropped it is no longer
			// kinematic, so the timer is not restarted.
			if (this.batDropTimer== 0 && this.batRigidbody.isKinematic)
			{
				this.batDropTimer = 0.5f;
			}
		}
	}

	public void HitByPitch()
	{
		if (handedness == EHandedness.Left)
		{
			CrossfadeAnimation("Base.LeftHitByPitch", 0.2f);
		}
		else
		{
			CrossfadeAnimation("Base.RightHitByPitch", 0.2f);
		}
	}

	public bool IsInIdle()
	{
		if( this.currentAnimationId == this.IdleAnimIdLeft ||
		    this.currentAnimationId == this.IdleAnimIdRight)
		{
			return true;
		}
		return false;
	}
}
