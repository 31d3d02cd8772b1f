/*
 * Moves a ball either by playing back a list of points spread evenly over a fixed duration, or by
 * handing it to the rigidbody simulation, and classifies where it ends up as fair, foul, wall or
 * home run. Launch with a trajectory starts playback; FixedUpdate interpolates the points each
 * physics step and switches to the simulation, using the last segment's velocity, once elapsed
 * time reaches the duration or a raycast ahead hits a collision layer. Launch with a speed starts
 * directly in the simulation. Collisions, triggers and a raycast between consecutive positions all
 * feed HandleCollisionWithLayer, which derives the new status from the previous one. Catch pins
 * the ball to a hand transform until Release.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour {

	private TrailRenderer cachedTrailRenderer;

	private Rigidbody cachedRigidbody;
	private Transform cachedTransform;

	public Transform Shadow;
	private Rigidbody shadowRigidbody;

	/// <summary>
	/// Playback samples, evenly spaced in time across duration, so Count points form Count-1
	/// segments; the playback code needs at least two.
	/// </summary>
	private List<Vector3> positions;
	private float duration;
	private float launchTime;
	/// <summary>
	/// Seconds elapsed along the playback; it only advances while state is FlyingTrajectory.
	/// </summary>
	private float currentTime= 1;
	private Vector3 previousPosition= Vector3.zero;
	private Vector3 currentPosition= Vector3.zero;
	private Vector3 rotationAxis= Vector3.up;
	private float rotationSpeed;
	private float landingSpotX; // x- & z-coordinates of the predicted LandingPosition while flying, of the actual LandingPosition when landed
	private float landingSpotZ;

	// State keeping
	private enum State {Idle, FlyingTrajectory, FlyingFree, Caught};
	/// <summary>
	/// Outcome of the flight (in air, landed, wall, home run), kept separately from state, which
	/// says how the ball is being moved.
	/// </summary>
	private BallStatus status;
	private Player owner;
	private State state;
	
	// Attributes
	public List<Vector3> Trajectory {
			get { return positions; }
		}
	public float Duration {
			get { return duration; }
		}
	public BallStatus Status { 
			get { return status; }
		}
	public Player Owner { 
			get { return owner;	} 
		}
	
	//
	// Methods
	//
	
	private static int LAYER_GROUND; 
	/// <summary>
	/// Layer indices are static, so all balls share them; they are filled in by name lookup in
	/// Awake.
	/// </summary>
	private static int LAYER_HOMERUN;
	private static int LAYER_POLE;  
	private static int LAYER_FAIR_WALL; 
	private static int LAYER_FOUL_OVER; 
	private static int LAYER_FOUL_WALL; 

	/// <summary>
	/// FixedUpdate uses this to decide whether an obstacle ahead should end playback, and
	/// HandleCollisionWithLayer uses it to ignore every other layer.
	/// </summary>
	public static bool IsProperCollisionLayer(int layer) {
		if (layer == LAYER_GROUND ||
			layer == LAYER_HOMERUN ||
			layer == LAYER_POLE ||
			layer == LAYER_FAIR_WALL ||
			layer == LAYER_FOUL_OVER ||
			layer == LAYER_FOUL_WALL ) {
			return true;
		}
		return false;
	}
	
	private void Awake() {

		cachedRigidbody= rigidbody;
		cachedTransform= transform;
		
		cachedTrailRenderer= GetComponentInChildren<TrailRenderer>();
		
		state= State.Idle;
		status= BallStatus.InAir;
		owner= null;

		// Caps spin at 10 rad/s, so the torque impulse applied when playback hands over to the
		// simulation cannot spin the ball faster.
		cachedRigidbody.maxAngularVelocity= 10;
		
		if (Shadow != null) {
			shadowRigidbody= Shadow.gameObject.GetComponent<Rigidbody>();
			Shadow.gameObject.SetActive(true);
		}
		
		LAYER_GROUND= LayerMask.NameToLayer("CollisionGround");
		LAYER_HOMERUN= LayerMask.NameToLayer("CollisionHomerun");
		LAYER_POLE= LayerMask.NameToLayer("CollisionPole");
		LAYER_FAIR_WALL= LayerMask.NameToLayer("CollisionInFieldWall");
		LAYER_FOUL_OVER= LayerMask.NameToLayer("CollisionFoul");
		LAYER_FOUL_WALL= LayerMask.NameToLayer("CollisionFoulWall");
		
		// Keeps the ball and its shadow kinematic, so nothing moves until a Launch.
		EnableBallPhysics(false);
	}

	// Time in seconds before landing takes place, or has taken place.
	public float GetRemainingTimeToLanding() {
		// Reaches zero or goes negative when playback ends, and then stops changing because
		// currentTime is no longer advanced.
		return duration - currentTime;
	}

	// Call this method if you walk on to first base and you have control over the ball and the fielder.  Or you pitch normally.
	public void InitPosition(Vector3 pos) {		
		EnableBallPhysics(false);
		cachedTransform.parent = null;
		cachedTransform.position = pos;
		cachedTransform.rotation = Quaternion.identity;
		cachedTransform.localScale = Vector3.one;
		// Setting both positions to pos gives the segment raycast in FixedUpdate zero length on
		// the next step, so no collision is detected across the jump.
		currentPosition = pos;
		previousPosition = pos;
		state = State.Idle;
		status = BallStatus.InAir;
		owner = null;
		rotationAxis = Vector3.up;
		rotationSpeed = 0;
		Shadow.gameObject.SetActive(true);
	}
	/// <summary>
	/// Starts playback from the given points; initialTimeOffset places the ball partway along the
	/// path.
	/// </summary>
	public void Launch(List<Vector3> trajectory, float flightDuration, float initialTimeOffset = 0) {		
		// PLAYBACK Trajectory
		EnableBallPhysics(false);
		cachedTransform.parent= null;
		
		positions= trajectory;
		duration= flightDuration;
		
		currentTime= initialTimeOffset;
		launchTime= Time.time;	
		currentPosition= GetPositionForTime(initialTimeOffset);
		previousPosition= trajectory[0];
		cachedTransform.position= currentPosition;
		cachedTransform.rotation= Quaternion.identity;
		cachedTransform.localScale= Vector3.one;
		
		state= State.FlyingTrajectory;
		status= BallStatus.InAir;
		owner= null;
		// Predicts the landing spot at ground level 0; OnFirstGroundContact later overwrites it
		// with the real spot.
		Vector3 landingPosition = CurrentLandingPoint(0);
		landingSpotX = landingPosition.x;
		landingSpotZ = landingPosition.z;
		
		Shadow.gameObject.SetActive(true);
	}

	// This method is used by the player
	public void Launch(Vector3 speed) {
		// PLAYER HITS BALL
		state= State.FlyingFree;
		status= BallStatus.InAir;
		owner= null;
		
		cachedTransform.parent= null;
		// The ball starts from currentPosition, the last position FixedUpdate recorded, rather
		// than from wherever the transform was moved since.
		cachedTransform.position= currentPosition;
		cachedTransform.rotation= Quaternion.identity;
		cachedTransform.localScale= Vector3.one;
		EnableBallPhysics(true);
		cachedRigidbody.velocity= speed;
		
		// The prediction reads the stored trajectory points, so positions must already hold at
		// least two points.
		Vector3 landingPosition = CurrentLandingPoint(0);
		landingSpotX = landingPosition.x;
		landingSpotZ = landingPosition.z;
	}
	/// <summary>
	/// angularSpeed is used in degrees per second, because FixedUpdate passes rotationSpeed times
	/// the step to Quaternion.AngleAxis.
	/// </summary>
	public void SetRotation(Vector3 axis, float angularSpeed) {
		rotationAxis= axis;
		rotationSpeed= angularSpeed;
	}

	// Attributes
	public Vector3 CurrentPosition() {
		return currentPosition;
	}
	public Vector3 CurrentVelocity() {
		if (state == State.FlyingFree)
			return cachedRigidbody.velocity;
		else if (state == State.FlyingTrajectory) {			
			// Spline derivative
			float alpha= currentTime/duration * (positions.Count-1);
			int k= Mathf.FloorToInt(alpha);
			
			return (positions[k+1]-positions[k]) * (positions.Count-1) / duration;
		}
		else
			return Vector3.zero;
	}	
	public float CurrentTime() {
		return currentTime;
	}
	/// <summary>
	/// Seeks by shifting launchTime, so FixedUpdate's Time.fixedTime - launchTime continues from
	/// the new time; a time at or past duration instead hands the ball to the simulation with the
	/// final segment's velocity and predicts the landing again.
	/// </summary>
	public void SetCurrentTime(float time) {
		if (time < duration) {
			currentTime= time;
			launchTime= Time.time - time;
		} else {
			// Switch to Unity Physics
			Vector3 velocity= (positions[positions.Count-1]-positions[positions.Count-2]) * (positions.Count-1) / duration;
			EnableBallPhysics(true);
			cachedRigidbody.velocity= velocity;
			state= State.FlyingFree;
			
			Vector3 point= TrajectoryManager.CalculateLandingPoint(currentPosition, velocity);
			landingSpotX= point.x;
			landingSpotZ= point.z;
		}
	}
	public bool HasLanded() {
		// Every status except InAir counts as landed.
		switch (status) {
			case BallStatus.LandedFair:
			case BallStatus.WallFair:
			case BallStatus.HomeRunDouble:
			case BallStatus.HomeRun:
			case BallStatus.LandedFoul:
			case BallStatus.WallFoul:
			case BallStatus.OverWallFoul:
				return true;
			default:
				return false; // InAir
		}
	}
	
	/// <summary>
	/// alpha maps time onto a fractional segment index: with 11 points over 2 s, time 0.5 gives
	/// alpha 2.5, so k is 2, tau is 0.5, and the result is the midpoint of points 2 and 3.
	/// </summary>
	private Vector3 GetPositionForTime(float time) {
		if (time < duration) {
			float alpha= time/duration * (positions.Count-1);
			int k= Mathf.FloorToInt(alpha);
			float tau= alpha-k;	
			return Vector3.Lerp(positions[k], positions[k+1], tau);
		}
		return positions[positions.Count-1];
	}

	private void FixedUpdate() {
		
		Vector3 currentVelocity= Vector3.zero;
		// previousPosition holds the position from the last step, for the segment raycast further
		// down.
		previousPosition= currentPosition;
		
		if (state == State.FlyingTrajectory) {
			
			// Spline evaluation	
			float alpha= currentTime/duration * (positions.Count-1);
			int k= Mathf.FloorToInt(alpha);
			float tau= alpha-k;	
			currentPosition= Vector3.Lerp(positions[k], positions[k+1], tau);
			// The velocity scales the segment step by (Count-1)/duration. For example, a 1 m step with
			// 11 points over 2 s gives 5 m/s.
			currentVelocity= (positions[k+1]-positions[k]) * (positions.Count-1) / duration;

			// Update
			cachedRigidbody.MovePosition(currentPosition);
			// Rotates by rotationSpeed degrees per second times the step length.
			cachedRigidbody.MoveRotation(cachedRigidbody.rotation * Quaternion.AngleAxis(rotationSpeed*Time.fixedDeltaTime, rotationAxis));
			cachedTransform.position= currentPosition;
			currentTime= Time.fixedTime-launchTime;
			
			// Switch to Unity Physics
			if (currentTime >= duration) {
				EnableBallPhysics(true);
				cachedRigidbody.velocity= currentVelocity;
				cachedRigidbody.angularVelocity= Vector3.zero;								
				// Carries the playback spin into the simulation as an impulse torque about the
				// same axis.
				cachedRigidbody.AddTorque(rotationAxis * rotationSpeed/360.0f, ForceMode.Impulse);
				state= State.FlyingFree;
				
				// Landing is predicted again from the handover point and velocity, because the
				// simulated flight can differ from the playback.
				Vector3 point= TrajectoryManager.CalculateLandingPoint(currentPosition, currentVelocity);
				landingSpotX= point.x;
				landingSpotZ= point.z;
			}
			
		} else {
			// Unity Physics Simulation (or pitcher control, keep moving, etc.)
			currentPosition = cachedTransform.position;
			if (!cachedRigidbody.isKinematic) {
				currentVelocity= cachedRigidbody.velocity;
				currentPosition = cachedRigidbody.position;
			}
		}
		
		// Make sure the ball doesn't jump through small objects
		if (state == State.FlyingTrajectory && currentVelocity.sqrMagnitude > 0) {
			Vector3 motion = currentVelocity * Time.fixedDeltaTime * 2; // We double the cast length (times 2), just in case the passive sim and active sim overlap a little.
			
			Ray ray= new Ray(currentPosition, currentVelocity);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, motion.magnitude)) {
				int layer= hit.transform.gameObject.layer;
				if (IsProperCollisionLayer(layer))
					SwitchToUnityPhysics(currentVelocity);
			}
		}

		// The segment between the last two positions is raycast to catch thin home-run, pole and
		// foul-over colliders that the ball could pass through between steps; the check stops once
		// the status is already an over-the-wall result.
		if (status != BallStatus.HomeRun && status != BallStatus.HomeRunDouble && status != BallStatus.OverWallFoul)
		{
			if ((currentPosition - previousPosition).sqrMagnitude > 0)
			{
				Ray ray = new Ray(previousPosition, currentPosition - previousPosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, (currentPosition - previousPosition).magnitude))
				{
					int layer = hit.transform.gameObject.layer;
					if (layer == LAYER_HOMERUN || layer == LAYER_POLE || layer == LAYER_FOUL_OVER)
						HandleCollisionWithLayer(layer);
				}
			}
		}
	}

	public void OnCollisionEnter(Collision collision) {	
		// Each contact point is handled; repeats are harmless because ground only acts on InAir
		// and the wall cases no longer match once the status has changed.
		foreach (ContactPoint point in collision.contacts) { 
			HandleCollisionWithLayer(point.otherCollider.gameObject.layer);
		}
	}
	
	public void OnTriggerEnter(Collider collider) {
		HandleCollisionWithLayer(collider.gameObject.layer);
	}
	
	/// <summary>
	/// Applies a status transition table per layer; for example a LandedFair ball that reaches the
	/// home-run layer becomes HomeRunDouble, and a WallFoul ball becomes OverWallFoul.
	/// </summary>
	private void HandleCollisionWithLayer(int hitLayer) {
		if (IsProperCollisionLayer(hitLayer)) {
			
			if (hitLayer == LAYER_GROUND) {
				
				if (status == BallStatus.InAir) {
					OnFirstGroundContact();
				}				
			}
			
			if (hitLayer == LAYER_HOMERUN || hitLayer == LAYER_POLE) {
				switch (status) {
					case BallStatus.InAir:
						status= BallStatus.HomeRun; break;
					case BallStatus.HomeRun:
						status= BallStatus.HomeRun; break;
					case BallStatus.LandedFair:
						status= BallStatus.HomeRunDouble; break;
					case BallStatus.WallFair:
						status= BallStatus.HomeRunDouble; break;
					case BallStatus.HomeRunDouble:
						status= BallStatus.HomeRunDouble; break;
					case BallStatus.LandedFoul:
						status= BallStatus.HomeRunDouble; break;
					case BallStatus.WallFoul:
						status= BallStatus.OverWallFoul; break;
					case BallStatus.OverWallFoul:
						status= BallStatus.OverWallFoul; break;
				}
			}
			
			// A fair wall makes an airborne or fair ball WallFair and a foul one WallFoul, and
			// quarters the velocity (20 m/s becomes 5 m/s) only on that change.
			if (hitLayer == LAYER_FAIR_WALL) {
				switch (status) {
					case BallStatus.InAir:
						status= BallStatus.WallFair;
						cachedRigidbody.velocity= cachedRigidbody.velocity / 4.0f; 
						break;
					case BallStatus.LandedFair:
						status= BallStatus.WallFair;
						cachedRigidbody.velocity= cachedRigidbody.velocity / 4.0f;
						break;
					case BallStatus.LandedFoul:
						status= BallStatus.WallFoul;
						cachedRigidbody.velocity= cachedRigidbody.velocity / 4.0f;
						break;
				}
			}
			
			// Crossing the foul-over layer after a fair bounce counts as HomeRunDouble; any other
			// handled status becomes OverWallFoul.
			if (hitLayer == LAYER_FOUL_OVER) {
				switch (status) {
					case BallStatus.InAir:
						status= BallStatus.OverWallFoul; break;	
					case BallStatus.LandedFair:
						status= BallStatus.HomeRunDouble; break;
					case BallStatus.LandedFoul:
						status= BallStatus.OverWallFoul; break;
					case BallStatus.WallFair:
						status= BallStatus.HomeRunDouble; break;
					case BallStatus.WallFoul:
						status= BallStatus.OverWallFoul; break;
				}
			}
			
			// A ball that already landed fair stays WallFair even against the foul wall.
			if (hitLayer == LAYER_FOUL_WALL) {
				switch (status) {
					case BallStatus.InAir:
						status= BallStatus.WallFoul;
						cachedRigidbody.velocity= cachedRigidbody.velocity / 4.0f;
						break;
					case BallStatus.LandedFair:
						status= BallStatus.WallFair;
						cachedRigidbody.velocity= cachedRigidbody.velocity / 4.0f;
						break;
					case BallStatus.LandedFoul:
						status= BallStatus.WallFoul;
						cachedRigidbody.velocity= cachedRigidbody.velocity / 4.0f;
						break;
				}
			}
			if (hitLayer == LAYER_POLE) {
				GameplayManager.Instance.soundManager.PlayBallBounceFoulpole(currentPosition);
			}
			if (hitLayer == LAYER_FAIR_WALL || hitLayer == LAYER_FOUL_WALL) {
				GameplayManager.Instance.soundManager.PlayBallBounceWall(currentPosition);
			}
		}
	}

	/// <summary>
	/// Same handover as the end of playback in FixedUpdate, but it keeps the earlier landing
	/// prediction.
	/// </summary>
	private void SwitchToUnityPhysics(Vector3 velocity) {
		EnableBallPhysics(true);
		cachedRigidbody.velocity = velocity;
		cachedRigidbody.angularVelocity= Vector3.zero;								
		cachedRigidbody.AddTorque(rotationAxis * rotationSpeed/360.0f, ForceMode.Impulse);
		state= State.FlyingFree;
	}

	/// <summary>
	/// Called only while InAir, so IsLandingPositionFair falls through to the coordinate test on
	/// the spot just recorded.
	/// </summary>
	private void OnFirstGroundContact() {
		// Keep track of the landing spot.
		// We could also get the landing position from the rigidbody collision (multiple contacts though).
		landingSpotX = cachedTransform.position.x;
		landingSpotZ = cachedTransform.position.z;
		
		if (IsLandingPositionFair())
			status= BallStatus.LandedFair;
		else
			status= BallStatus.LandedFoul;

		if (currentPosition.x > 0 || currentPosition.z > 0) {
			GameplayManager.Instance.soundManager.PlayBallBounceGround(currentPosition);
		}
	}
	
	/// <summary>
	/// Runs after Update, so a caught ball is re-pinned to the hand after the hand has moved this
	/// frame.
	/// </summary>
	private void LateUpdate() {
		UpdateShadow();
		
		// The ball has been caught by the player, stays attached to hand (fixed position and orientation)
		if (state == State.Caught) {
			cachedTransform.localPosition= Vector3.zero;
			cachedTransform.localScale= Vector3.one;
		}
	}
	
	private void UpdateShadow() {
		// The shadow is placed by hand only while its rigidbody is kinematic; EnableBallPhysics
		// toggles it together with the ball, so while the simulation runs the shadow is left to
		// its own rigidbody.
		if (Shadow != null && shadowRigidbody.isKinematic) {
			Vector3 shadowPosition= cachedTransform.position;
			shadowPosition.y= 0.1f + FieldingManager.GetFieldY(shadowPosition); //0.1f is the constant shadow height [1/3 feet above surface below ball ~ GetFieldY(currentPosition)]
			Shadow.position= shadowPosition;
		}
	}

	public void OnDrawGizmos() {
		if (Application.isPlaying) {

			Gizmos.color= Color.cyan;
			// Cyan sphere at the landing spot on y = 0, then the trajectory as points joined by
			// lines.
			Gizmos.DrawSphere(new Vector3(landingSpotX, 0, landingSpotZ), 1);

			// Draw Trajectory
			if (positions != null && positions.Count > 1) {
				for (int i = 0; i<positions.Count-1; i++) {
					Gizmos.DrawSphere(positions[i], 0.2f);
					Gizmos.DrawLine(positions[i], positions[i+1]);
				}
				Gizmos.DrawSphere(positions[positions.Count-1], 0.2f);
			}
		}
	}

	public void EnableTrail(bool enabled) {
		enabled = false;

		if (cachedTrailRenderer != null) {
			cachedTrailRenderer.enabled = enabled;
		}
	}
	
	public float GetMaxElevation() {
		// Starts at 0, so a path lying entirely below zero reports 0.
		float max = 0.0f;
		for (int i = 0; i < positions.Count; i++) {
			if (max < positions[i].y)
				max = positions[i].y;
		}
		
		return max;
	}
	
	/// <summary>
	/// If the last point is still above groundLevel, it extrapolates from there with the last
	/// segment's velocity; otherwise it scans backwards for the last pair that crosses ground level
	/// and interpolates between them. For example, with y values 2 and -1 and ground 0, InverseLerp
	/// gives 1/3, and lerping from the lower point by 1/3 lands exactly at y = 0.
	/// </summary>
	public Vector3 CurrentLandingPoint(float groundLevel) {
		// last position is below or at the ground: the ball has landed
		// (assume the ball will not bounce yet - should be improved later)
		if (positions[positions.Count - 1].y > groundLevel)
		{
			Vector3 velocity= (positions[positions.Count-1]-positions[positions.Count-2]) * (positions.Count-1) / duration;
			
			return TrajectoryManager.CalculateLandingPoint(positions[positions.Count-1], velocity, groundLevel);
		} 
		else 
		{
			for (int i = positions.Count - 1; i > 0; --i) 
			{
				if (positions[i].y <= groundLevel) {
					if (positions[i - 1].y >= groundLevel) {
						//figure out landing point from these two
						float value = Mathf.InverseLerp(positions[i].y, positions[i - 1].y, groundLevel);
						return Vector3.Lerp(positions[i], positions[i - 1], value);
					}
				}
			}
		}
		
		// Default to the last position - not sure if this case can ever happen
		Vector3 result = (positions[positions.Count - 1] - positions[positions.Count - 2]) * (positions.Count - 1) / duration;
		return TrajectoryManager.CalculateLandingPoint(positions[positions.Count - 1], result, groundLevel);
	}
	
	private static float CalculateGravityYOffset(float time) {
		// Free-fall displacement; Physics.gravity.y is negative, so the offset points down, about
		// -1.23 m after 0.5 s with Unity's default gravity.
		return 0.5f * Physics.gravity.y * time * time;
	}

	/// <summary>
	/// Predicts the position time seconds ahead: along the playback spline while within duration,
	/// beyond it by projecting the final segment's velocity plus gravity from the end point, and
	/// otherwise by straight-line motion plus gravity, floored at y = 0; drag and collisions are
	/// not modelled.
	/// </summary>
	public Vector3 GetPosAfterTime(float time) {

		Vector3 result = currentPosition;
		if (state == State.FlyingTrajectory) {

			if (currentTime + time < duration) {
				//spline
				float alpha = (currentTime + time) / (duration) * (positions.Count - 1);
				int k = Mathf.FloorToInt(alpha);
				// These clamps cover a negative time argument and rounding at the end of the list.
				if (k >= positions.Count - 1) {
					//clamp to end
					result = positions[positions.Count - 1];
					return result;
				} else if (k < 0) {
					//clamps to start position
					result = positions[0];
					return result;
				}
				float tau = alpha - k;
				result = Vector3.Lerp(positions[k], positions[k + 1], tau);
			} else {
				// Only the time past the end of playback is projected from the last point.
				time = currentTime + time - duration;
				Vector3 velocity = (positions[positions.Count - 1] - positions[positions.Count - 2]) * (positions.Count - 1) / duration;
				result = positions[positions.Count - 1] + velocity * time;
				result.y += CalculateGravityYOffset(time);
			}
		} else {
			result = CurrentPosition() + CurrentVelocity() * time;
			result.y += CalculateGravityYOffset(time);
			if (result.y < 0) {
				result.y = 0;
			}
		}

		return result;
	}
	
	// Interactions
	public void Catch(Transform parent, Player playerWhoCaughtBall) {
		EnableBallPhysics(false);
		cachedTransform.parent= parent;
		cachedTransform.localPosition= Vector3.zero;
		cachedTransform.localScale= Vector3.one;
		state= State.Caught;
		owner= playerWhoCaughtBall;
		Shadow.gameObject.SetActive(false);
	}
	public void Release() {
		// Release acts only on a caught ball; it unparents it and turns the simulation back on.
		if (state == State.Caught) {
			cachedTransform.parent= null;
			cachedTransform.localScale= Vector3.one;
			EnableBallPhysics(true);
			state= State.FlyingFree;
			owner= null;
		}
	}
	public bool HasBeenCaught() { 
		return state == State.Caught; 
	}	

	// Reselection of fair/foul status for trajectory replays.
	public bool IsLandingPositionFair() {
		switch (status) {
			case BallStatus.LandedFair:
			case BallStatus.WallFair:
			case BallStatus.HomeRunDouble:
			case BallStatus.HomeRun:
				return true;
			case BallStatus.LandedFoul:
			case BallStatus.WallFoul:
			case BallStatus.OverWallFoul:
				return false;
		}

		return landingSpotX > 0 && landingSpotZ > 0;
	}

	public bool IsLandingPositionVeryCloseToHomePlate() {
		//fuzzy zones
		if (((landingSpotX < 10) && (landingSpotX > -10) && (landingSpotZ < 10) && (landingSpotZ > -10)) || 
			((landingSpotX < 40) && (landingSpotZ < 10) && (landingSpotZ > -10)) ||
			((landingSpotZ < 40) && (landingSpotX < 10) && (landingSpotX > -10))) {
			return true;
		}
		return false;
	}

	private void EnableBallPhysics(bool enable) {
		// Toggles the ball and its shadow together; the null checks let this run even if the
		// components were never found.
		if (cachedRigidbody != null) {
			cachedRigidbody.isKinematic= !enable;
		}
		if (shadowRigidbody != null) {
			shadowRigidbody.isKinematic= !enable;
		}
	}
}
