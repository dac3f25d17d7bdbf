/*
 * Defines enums for beast normal-projectile kinds and the two stage-jump directions.
 */
using UniRx;
using UnityEngine;


	public enum eBeastNormalProjectileType
	{
		None,
		Normal,
		Poison,
		Fire,
		Energy,
		Wind,
		Laser,
	}
	

	public enum eStageJumpType
	{
		Backward,
		Forward,
	}
