using UnityEngine;

namespace uPhysics.Dynamics.Constraints
{
	/// <summary>
	/// Per-point solver state. bodyOffsetA/B, normalMass, tangent, tangentMass and target are
	/// filled in PreProcess.
	/// </summary>
	public sealed class ContactPoint
	{
		public Vector3 offsetA;
		public Vector3 offsetB;
		public Vector3 bodyOffsetA;
		public Vector3 bodyOffsetB;
		public Vector3 normal;
		/// <summary>
		/// offsetA and offsetB in the shapes' own axes, so that a point kept over steps turns with them.
		/// </summary>
		public Vector3 localA;
		public Vector3 localB;
		public float depth;
		
		public float normalMass;
		
		public float target;
		public float impulse;
		public float positionImpulse;
		
		public Vector3 tangent;
		public float tangentMass;
		public float tangentImpulse;
		
		public ContactPoint() { }
		public ContactPoint(Vector3 offsetA, Vector3 offsetB, Vector3 normal) { this.offsetA = offsetA; this.offsetB = offsetB; this.normal = normal; }
	}
}
