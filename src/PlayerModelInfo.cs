/*
 * Holds references to a player model's animator, attachment transforms and uniform meshes, with a
 * link back to its Player.
 */
using UnityEngine;

public class PlayerModelInfo : MonoBehaviour
{
	public Animator Animator;

	public Transform HatAttachPoint;

	public Transform MirrorTransform;

	public Transform LeftWrist;

	public Transform RightWrist;

	public SkinnedMeshRenderer[] MeshesForUniform;

	[System.NonSerialized]
	public Transform BallCarryingPoint;

	public Player Parent;

	private void ThrowPitch()
	{
	}

	private void DropBat()
	{
	}
}
