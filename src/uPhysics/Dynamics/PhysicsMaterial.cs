using System;
using UnityEngine;

namespace uPhysics.Dynamics
{
	/// <summary>
	/// Surface values of a collider: elasticity (bounce) and friction, and how two colliders' values
	/// combine.
	/// </summary>
	[Serializable]
	public class PhysicsMaterial
	{
		public float elasticity;
		public float friction;
		public PhysicMaterialCombine elasticityCombine;
		public PhysicMaterialCombine frictionCombine;
	}
}
