/*
 * Keeps a list of named states on a game object and reports every change through the shared
 * Monitor<Object> singleton. Add and Remove first dispatch onBeforeStateChange, and a false result
 * from any observer callback vetoes the change. Once the list is updated, onAfterStateChange,
 * onStateChange and then onStateAdded or onStateRemoved go out in that order. States come from
 * State.Get, so names match without regard to case. Subscribe registers an observer for events
 * from this object only, and Dispatch sends events with this object as their source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Utilities.States;

namespace SOLRANEX.Games
{
	/**
	 * A more generalized version of GameObject.
	 * Supports states.
	 */
	public class AGameObject : IComparable, IState, IMonitor
	{
        /** Curerrent states for the Game Object*/
	    public List<State> States { get; set; }

	    /**
		 * Constructor.
		 */
		public AGameObject ()
		{
			States = new List<State> ();
		}

	    protected virtual bool Equals(AGameObject other)
	    {
	        return Equals((object) other);
	    }

	    /// <summary>
	    /// Returns false with no events at all when the state is already held, so the list never
	    /// holds a state twice; it also returns false when a before-change callback vetoes.
	    /// </summary>
	    public bool Add(String s)
		{
			State newState = State.Get (s);

			if (!States.Contains (newState)) {
				if (Monitor<Object>.getInstance().dispatch(this,"onBeforeStateChange",new Object[]{ newState, State.Change.ADDED})) {
					States.Add (newState);
					Monitor<Object>.getInstance().dispatch(this,"onAfterStateChange",new Object[]{ newState, State.Change.ADDED});
					Monitor<Object>.getInstance().dispatch(this,"onStateChange",new Object[]{ newState, State.Change.ADDED});
					Monitor<Object>.getInstance().dispatch(this,"onStateAdded",new Object[]{ newState});
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		}

		public bool Remove(String s)
		{
			bool success = true;

			State state = State.Get (s);

			// The && short-circuits, so onBeforeStateChange is sent only when the state is
			// present, and a false reply leaves the list unchanged.
			if (States.Contains (state) && Monitor<Object>.getInstance().dispatch(this,"onBeforeStateChange",new Object[]{ state, State.Change.REMOVED})) {
				success = States.Remove (state);
				if (success) {
					Monitor<Object>.getInstance().dispatch(this,"onAfterStateChange",new Object[]{ state,State.Change.REMOVED});
					Monitor<Object>.getInstance().dispatch(this,"onStateChange",new Object[]{ state,State.Change.REMOVED});
					Monitor<Object>.getInstance().dispatch(this,"onStateRemoved",new Object[]{ state});
				}
			}

			return success;
		}

		public bool Contains(String s)
		{
			State state = State.Get (s);
			return States.Contains (state);
		}

		public IDisposable Subscribe(Object observer)
		{
			return Monitor<Object>.getInstance().Subscribe (observer, this);
		}

		public void UnSubscribe(Object observer)
		{
			Monitor<Object>.getInstance().UnSubscribe (observer, this);
		}

		public void Dispatch(String function, Object[] parameters)
		{
			Monitor<Object>.getInstance().dispatch (this, function, parameters);
		}

		public void Dispatch(String function)
		{
			Dispatch (function, new object[0]);
		}

		/// <summary>
		/// Orders by GetHashCode, so objects with equal hash codes compare as 0; a null or
		/// non-AGameObject argument gives -1.
		/// </summary>
		public int CompareTo(object obj)
	    {
	        AGameObject other = obj as AGameObject;

	        if (other == null)
	        {
	            return -1;
	        }

	        if (GetHashCode() > other.GetHashCode())
	        {
	            return 1;
	        }

	        if (GetHashCode() < other.GetHashCode())
	        {
	            return -1;
	        }

	        return 0;
	    }

	    /// <summary>
	    /// Equality rests on GetHashCode alone, matching the zero result of CompareTo.
	    /// </summary>
	    public override bool Equals(object obj)
	    {
            AGameObject other = obj as AGameObject;

            if (other == null)
	        {
	            return false;
	        }

	        return GetHashCode() == other.GetHashCode();
	    }

        public bool IsState(string state)
	    {
	        return Contains(state);
	    }

	    /// <summary>
	    /// Reveal and Hide are Add and Remove of REVEALED, so they send the same events and can be
	    /// vetoed the same way.
	    /// </summary>
	    public bool Reveal()
	    {
	        return Add("REVEALED");
	    }

	    public bool Hide()
	    {
	        return Remove("REVEALED");
	    }

	    public bool IsRevealed()
	    {
	        return IsState("REVEALED");
	    }
	}
}
