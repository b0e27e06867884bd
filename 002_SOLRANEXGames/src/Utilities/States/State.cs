using System;
using System.Collections.Generic;
using SOLRANEX.Games.Monitor;

namespace SOLRANEX.Games.Utilities.States
{
	/**
	 * A state.
	 */
	public class State : IComparable
	{
		/** Name of the state. */
		public String name {get; set;}

		/** Currently known states. */
		private static Dictionary<String,State> states = new Dictionary<String,State>();

		/** An Enumeration defines if a state is added or removed. */ 
		public enum Change{ ADDED, REMOVED };

		/**
		 * Gets a state using the state name string.
		 * @param	s	State name string.
		 * @return		State instance.
		 */
		public static State Get(String s){
			
			// Names are keyed upper-case, so one instance exists per name regardless of case.
			if (! states.ContainsKey (s.ToUpper ())) {
				states.Add(s.ToUpper(),new State(s.ToUpper()));
			}
			
			return states[s.ToUpper()];
		}

		/**
		 * Gets an instance of the state passed in.
		 * @param	s	State to get. Can also add a new state to the state name list.
		 * @return		state instance.
		 */
		public static State Get(State s)
		{
			// Registers the given instance under its name only if that name is new; otherwise the
			// given instance is returned, not the registered one.
			if (! states.ContainsKey (s.name.ToUpper ())) {
				states.Add(s.name.ToUpper(),s);
			}
			return s;
		}

		/* Private Constructor. */
		private State(String name){
			this.name = name.ToUpper();
		}

	    public override bool Equals(object other)
	    {
	        if (other is State)
	        {
	            return Equals((State) other);
	        }

	        // A State equals a string with the same name, ignoring case.
	        return other is String && Equals((String) other);
	    }

        /**
         * Compare method.
         * @param	other	State object to compare with.
         * @return		True if both are the same.
         */
		public bool Equals(State other){
			return name.ToUpper ().Equals (other.name.ToUpper ());
		}

		/**
		 * Compare method.
		 * @param	other	State name string to compare with.
		 * @return		True if both are the same.
		 */
		public bool Equals(String other){
			return name.ToUpper ().Equals (other.ToUpper ());
		}

		/**
		 * Compare method.
		 * @param	o	Object to compare with. Only states are compared.
		 * @return		Result of comparing the state names, 0 for other objects.
		 */
		public int CompareTo(Object o){
			if (o is State) {
				// Compares the other state to this one, so the order is reversed from the usual
				// ascending.
				return ((State) o).name.ToUpper ().CompareTo (name.ToUpper ());
			}
			// Non-State objects always compare as 0.
			return 0;
		}
	}
}
