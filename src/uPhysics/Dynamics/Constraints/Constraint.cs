namespace uPhysics.Dynamics.Constraints
{
	/// <summary>
	/// A solver constraint on one or two bodies. Each step the simulation calls PreProcess once,
	/// ProcessVelocity in several passes, moves the bodies, then calls ProcessPosition until every
	/// constraint reports itself settled or the passes run out.
	/// </summary>
	public abstract class Constraint
	{
		protected uPRigidbody _rigidbodyA;
		protected uPRigidbody _rigidbodyB;

		protected Constraint( uPRigidbody a, uPRigidbody b )
		{
			_rigidbodyA = a;
			_rigidbodyB = b;
			isCollisionEnabled = true;
		}

		public uPRigidbody rigidbodyA { get { return _rigidbodyA; } }
		public uPRigidbody rigidbodyB { get { return _rigidbodyB; } }

		/// <summary>
		/// Whether the constrained bodies still collide with each other.
		/// </summary>
		public bool isCollisionEnabled { get; set; }

		public virtual void PreProcess( float deltaTime ) { }
		public virtual void ProcessVelocity( float deltaTime ) { }
		public virtual bool ProcessPosition( float deltaTime ) { return true; }

		/// <summary>
		/// Forgets the bodies so a pooled constraint can be built again.
		/// </summary>
		public virtual void Recycle()
		{
			_rigidbodyA = _rigidbodyB = null;
			isCollisionEnabled = true;
		}
	}
}
