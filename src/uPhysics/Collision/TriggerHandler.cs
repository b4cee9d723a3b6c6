/*
 * Tracks which trigger colliders overlap which other colliders from one pass of pair tests to the
 * next, and queues callbacks for Enter, Stay and Leave. TestPair runs for each candidate pair, and
 * Add records each confirmed overlap in the new set, choosing Enter or Stay by looking it up in
 * the previous set. ProcessLeaveEvents must run after every pair of a pass: it queues Leave for
 * overlaps not seen again, then makes the new set the previous one. FireEvents and
 * FireMainthreadEvents run and empty the two queues, split by each collider's
 * executeEventOnMainthread flag.
 */
using System;
using System.Collections.Generic;

namespace uPhysics.Collision
{
	public static class TriggerHandler
	{
		/// <summary>
		/// Trigger collider to the colliders it overlapped in the last finished pass; a trigger
		/// with no overlaps has no key.
		/// </summary>
		private static Dictionary<uPCollider, HashSet<uPCollider>> _activeTriggers = new Dictionary<uPCollider, HashSet<uPCollider>>();
		/// <summary>
		/// Filled by Add during the current pass; ProcessLeaveEvents turns it into _activeTriggers.
		/// </summary>
		private static Dictionary<uPCollider, HashSet<uPCollider>> _newActiveTriggers = new Dictionary<uPCollider, HashSet<uPCollider>>();

		private static List<Action> _events = new List<Action>();
		private static List<Action> _mainthreadEvents = new List<Action>();

		/// <summary>
		/// Each side is checked on its own, so when both are triggers each can get its own event; a
		/// trigger with a null _onTrigger is never recorded.
		/// </summary>
		public static void TestPair( Shapes.CollisionShape a, Shapes.CollisionShape b )
		{
			uPCollider colA = a.collider;
			uPCollider colB = b.collider;

			if( !colA.isTrigger && !colB.isTrigger )
				return;

			// Is a trigger?
			if( colA.isTrigger && colA._onTrigger != null )
			{
				if( Verify( colA, colB, a, b ) )
					Add( colA, colB );
			}

			// Is b trigger?
			if( colB.isTrigger && colB._onTrigger != null )
			{
				if( Verify( colB, colA, b, a ) )
					Add( colB, colA );
			}
		}

		/// <summary>
		/// Normal mode skips trigger targets and Trigger mode skips non-trigger targets; any other
		/// mode lets both kinds through. Bounds mode compares the two shapes; otherwise b's center
		/// is passed for TriggerMode.Center and b's position for any other mode.
		/// </summary>
		private static bool Verify( uPCollider source, uPCollider target, Shapes.CollisionShape a, Shapes.CollisionShape b )
		{
			if( target.isTrigger && source.recognitionMode == RecognitionMode.Normal )
				return false;

			if( !target.isTrigger && source.recognitionMode ==  RecognitionMode.Trigger )
				return false;

			if( source.triggerMode == TriggerMode.Bounds )
				return TriggerDispatcher.BoundTrigger( a, b );
			else
				return TriggerDispatcher.OriginTrigger( a, ( source.triggerMode == TriggerMode.Center ) ? b.center : b.position );
		}

		private static void Add( uPCollider a, uPCollider b )
		{
			if( _activeTriggers.ContainsKey( a ) )
			{
				if( !_newActiveTriggers.ContainsKey( a ) )
					_newActiveTriggers.Add( a, new HashSet<uPCollider>() );

				// The pair is recorded before the Stay check below, so a suppressed Stay still
				// keeps the overlap alive and no Leave is queued for it.
				_newActiveTriggers[a].Add( b );

				// Stay only if b was overlapping a in the previous pass.
				TriggerEvent evnt = _activeTriggers[a].Contains( b ) ? TriggerEvent.Stay : TriggerEvent.Enter;

				if( evnt == TriggerEvent.Stay && !a.sendTriggerStayEvents )
					return;

				if( a.executeEventOnMainthread )
					_mainthreadEvents.Add( () => { a._onTrigger( b, evnt ); } );
				else
					_events.Add( () => { a._onTrigger( b, evnt); } );
			}
			else
			{
				// a had no overlaps last pass, so every partner is an Enter and
				// sendTriggerStayEvents does not matter.
				if( !_newActiveTriggers.ContainsKey(a ) )
					_newActiveTriggers.Add( a, new HashSet<uPCollider>() );

				_newActiveTriggers[a].Add( b );

				if( a.executeEventOnMainthread )
					_mainthreadEvents.Add( () => { a._onTrigger( b, TriggerEvent.Enter ); } );
				else
					_events.Add( () => { a._onTrigger( b, TriggerEvent.Enter); } );
			}
		}

		public static void ProcessLeaveEvents()
		{
			// Triggers with no overlap this pass at all: every partner they held gets a Leave.
			HashSet<uPCollider> leaving = new HashSet<uPCollider>( _activeTriggers.Keys );
			leaving.ExceptWith( new HashSet<uPCollider>( _newActiveTriggers.Keys ) );

			foreach( uPCollider key in leaving )
			{
				HashSet<uPCollider> held = _activeTriggers[key];

				foreach( uPCollider c in held )
				{
					if( key.executeEventOnMainthread )
						_mainthreadEvents.Add( () => { key._onTrigger( c, TriggerEvent.Leave ); } );
					else
						_events.Add( () => { key._onTrigger( c, TriggerEvent.Leave); } );
				}
			}

			// Triggers still active: old partners minus current partners are the ones that left,
			// e.g. previous {B, C} and current {C} gives Leave for B only.
			foreach( uPCollider key in _newActiveTriggers.Keys )
			{
				if( !_activeTriggers.ContainsKey( key ) )
					continue;

				HashSet<uPCollider> cleanedup = _activeTriggers[key];
				// Changes the old set in place, which is dropped at the swap below anyway.
				cleanedup.ExceptWith( _newActiveTriggers[key] );
				foreach( uPCollider c in cleanedup )
				{
					if( key.executeEventOnMainthread )
						_mainthreadEvents.Add( () => { key._onTrigger( c, TriggerEvent.Leave ); } );
					else
						_events.Add( () => { key._onTrigger( c, TriggerEvent.Leave); } );
				}
			}

			_activeTriggers = _newActiveTriggers;
			// A fresh dictionary so the next pass starts with no recorded overlaps.
			_newActiveTriggers = new Dictionary<uPCollider, HashSet<uPCollider>>();
		}

		public static void FireEvents()
		{
			// Count is read once, so only events queued before the loop run; Clear then empties
			// the whole list.
			int len = _events.Count;
			for( int i = 0; i < len; ++i )
				_events[i]();

			_events.Clear();
		}

		public static void FireMainthreadEvents()
		{
			int len = _mainthreadEvents.Count;
			for( int i = 0; i < len; ++i )
				_mainthreadEvents[i]();

			_mainthreadEvents.Clear();
		}
	}
}
