/*
 * An empty class: no fields, and only a parameterless constructor.
 */
using UnityEngine;

namespace uPhysics.Dynamics.Constraints
{
	public class Joint
	{	
		public Joint() { }
	}
}
