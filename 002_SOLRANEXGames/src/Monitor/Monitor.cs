using System;
using System.Collections.Generic;
using System.Reflection;

namespace SOLRANEX.Games.Monitor
{
	/** 
	 * Monitor class 
	 */
	public class Monitor<T>
	{
	    #region Singleton
		/// <summary>
		/// One instance per closed generic type, created lazily without a lock, so concurrent first
		/// calls may create two.
		/// </summary>
		private static Monitor<T> monitor;
	    public static Monitor<T> getInstance()
	    {
		    if (monitor == null)
			    monitor = new Monitor<T>();
		    return monitor;
	    }
	    #endregion

		public Dictionary<T,List<T>> observers {get; set;}
		public bool supress {get; set;}

		/**
		 * Constructor for Monitor class.
		 */
		public Monitor(){
			supress = false;
			observers = new Dictionary<T, List<T>> ();
		}

	    #region Subscription / UnSubscription

		/**
		 * Subscribe any Observer instance.
		 * Update interations will be dispatched to anyone call backed to observation processes which are subscribed generically.
		 * @param		observer		Observer
		 * 
		 * @return				IDisposable - used to unsubscribe to any further updates.
		 */
		public IDisposable Subscribe(T observer){
			lock (observers){
				T op = default(T);

				if (!observers.ContainsKey(observer)){
					List<T> observables = new List<T>();
					// A default(T) entry marks a generic subscription, which receives every
					// dispatch; a repeated call adds no second marker.
					observables.Add(op);
					observers.Add(observer, observables);
				}else if (!observers[observer].Contains(op)){
					observers[observer].Add(op);
				}

				return new Unsubscriber(observers,observer);
			}
		}

		/**
		 * Subscribe to observer the updates from an Observable instance.
		 * @param		observer		Observer 
		 * @param		observable		Observable
		 * 
		 * @return				IDisposable - used for unsubscribing to any further updates.
		 */
	    public IDisposable Subscribe(T observer, T observable)
	    {
	        lock (observers)
	        {

	            // New subscriber
	            if (!observers.ContainsKey(observer))
	            {
	                observers.Add(observer, new List<T>());
	            }

	            // Prevent multiple subscriptions
	            if (!observers[observer].Contains(observable))
	            {
	                observers[observer].Add(observable);
	            }
	            return new Unsubscriber(observers, observer, observable);
	        }
	    }

		/**
		 * Subscribe to observer the updates from various
		 * 
		 * @param		observer		Observer
		 * @param		observables		Collection to all Observables
		 * 
		 * @return				Collection of IDisposables - these are generated for each observable added.
		 */
		public List<IDisposable> Subscribe (T observer, List<T> observables)
		{
			lock (observers){
				List<IDisposable> disposers = new List<IDisposable>();
			    // New subscriber
				if (!observers.ContainsKey(observer)){
					observers.Add(observer, new List<T>());
				}

				foreach(var observable in observables)
				{
					// Prevent multiple subscription
					if(!observers[observer].Contains(observable)){
						observers[observer].Add(observable);
						disposers.Add(new Unsubscriber(observers, observer, observable));
					}
				}

				return disposers;
			}
		}
		
		/**
		 * Unsubscribe to observer the updates from an observable
		 * 
		 * @param		observer		Observer
		 * @param		observable		Observable
		 */
		public void UnSubscribe (T observer, T observable)
	    {
	        lock (observers)
	        {
	            if (observers.ContainsKey(observer) && observers[observer].Contains(observable))
	            {
	                observers[observer].Remove(observable);
	                // An observer with no subscriptions left is removed entirely.
	                if (observers[observer].Count == 0)
	                {
	                    observers.Remove(observer);
	                }
	            }
	        }
	    }

		/**
		 * Unsubscribe to observer for all updates
		 * @param		observer		Observer
		 */
	    public void UnSubscribe(T observer)
	    {
	        lock (observers)
	        {
	            if (observers.ContainsKey(observer))
	            {
	                observers.Remove(observer);
	            }
	        }
	    }
	#endregion

		#region Events
		/**
		 * Event dispatcher with default parameters
		 * @param		function		Function to callback if the observer is observing to this event.
		 * 
		 * @return				Boolean - false if any callback returned false.
		 */
		public Boolean dispatch(T observable, String function){
			return dispatch(observable, function, new Object[]{});
		}
		
		/**
		 * Event dispatcher with default parameters
		 * @param		function		Function to callback if the observer is observing to this event.
		 * @param		parameters	Parameters to pass to this event.
		 * 
		 * @return				Boolean - false if any callback returned false.
		 */
		public Boolean dispatch(T observable, String function, params Object[] parameters){
			Boolean status = true;
			if (!supress && observers != null){
				/**
				 * Difference between lock and monitor class
				 * 		lock	http://msdn.microsoft.com/en-us/library/c5kehkcz(v=vs.80).aspx
				 * 		monitor	http://msdn.microsoft.com/en-us/library/system.threading.monitor.aspx
				 * 
				 * Briefly, lock is a keyword and a syntax sugar for Monitor. Underthe hood "lock" would be calling Monitor.
				 * Monitor has far more wider fetures than "lock"
				 */
				Dictionary<T,List<T>> temp;
				lock (observers){
					// Dispatch works on a snapshot, so callbacks can subscribe or unsubscribe
					// without invalidating the loop.
					temp = new Dictionary<T, List<T>> (observers);
				}
				
				foreach (var keyValue in temp)
				{
					T observer = keyValue.Key;
					List<T> observs;
					lock (observers){
						observs = new List<T>(keyValue.Value);
					}
					
					foreach (var observs00 in observs)
					{
                        // Reference comparison; at most one callback runs per observer, even if
                        // both a specific and a generic subscription match.
                        if ((object) observable == (object) observs00)
                        {
							// Any callback returning false makes the whole dispatch return false,
							// but every observer is still called.
							status &= _run(observer,observable,function, parameters);
							break;
						}else{
							if (EqualityComparer<T>.Default.Equals(observs00, default(T))){
								status &= _run(observer, observable, function, parameters);
								break;
							}
						}
					}
				}
			}
			return status;
		}

		/**
		 * Dispatch events in the generic level
		 */
		public Boolean dispatch(String function){
			return dispatch(function, new Object[]{});
		}

		/** A message with one string argument, e.g. ("onPlaySoundEffect", "crossword/hint"), is a generic dispatch. */
		public Boolean dispatch(String function, String parameter){
			return dispatch(function, new Object[]{ parameter });
		}

		/**
		 * Dispatch events in the generic level.
		 * Only observers subscribed generically receive the event.
		 * @return				Boolean - false if any callback returned false.
		 */
		public Boolean dispatch(String function, params Object[] parameters){
			Boolean status =true;
			Dictionary<T,List<T>> temp;
			// Suppressed notifications skip generic dispatches too.
			if (supress) return status;
			lock (observers){
				temp = new Dictionary<T, List<T>> (observers);
			}
			
			foreach (var keyValue in temp)
			{
				T observer = keyValue.Key;
				List<T> observs;
				lock (observers){
					// A snapshot, as above: callbacks, and finalizers on other threads, may change the list.
					observs = new List<T>(keyValue.Value);
				}
				foreach (var observs01 in observs)
				{
					// Only generic subscribers get this dispatch.
					if (EqualityComparer<T>.Default.Equals(observs01, default(T))){
						status &= _run(observer, function, parameters);
					}
				}
			}
			return status;
		}
		#endregion
		
		/**
		 * Method to process event name and execute the event in an algorithmic manner.
		 * @param		observer		Observer receiving event notification
		 * @param		function		Function name
		 * @param		parameters	Function parameters
		 */
		private Boolean _run(T observer, String function, Object[] parameters){
			return _run(observer, default(T), function, parameters);
		}
		
		/**
		 * Method to process event name and execute the event in an algorithmic manner.
		 * Overloaded to handle event callbacks with multiple subscribers.
		 * 
		 * @param		observer			Subscribers receiving notification
		 * @param		observable		Subscribable transmitting update
		 * @param		function			
		 * @param		parameters
		 */
		private Boolean _run(T observer, T observable, String function, Object[] parameters){
			Object[] clones;
			if (EqualityComparer<T>.Default.Equals(observable, default(T))){
				clones = parameters;
			}else{
				// For object dispatches the sender is prepended, so a handler for
				// onStateAdded(newState) must take (sender, State).
				clones = new Object[1 + parameters.Length];
				clones[0] = observable;
				for (int i = 1 ; i < clones.Length; i++)
				{
					clones[i] = parameters[i-1];
				}
			}
			
			Type[] classes = new Type[clones.Length];
			for (int i = 0 ; i < classes.Length; i++)
			{
				// Throws NullReferenceException if any argument is null.
				classes[i] = clones[i].GetType();
			}
			
			// The method is matched by exact runtime argument types, so a handler with different
			// parameter types is silently skipped.
			var args = observer.GetType().GetRuntimeMethod(function, classes);
			if (args != null){
				try{
					var results = args.Invoke(observer, clones);
					if(results == null) return true;
					if(results.GetType() == typeof(void)) return true;
					// Only a bool return can veto; any other return value counts as success.
					if(results.GetType() == typeof(bool)) return (bool) results;
					return true;
				}catch(Exception exception){
					// Invoke wraps handler exceptions, and they are wrapped again here, so the
					// handler's own exception sits two InnerException levels down.
					throw new MonitorDispatchException("Failed dispatching", exception);
				}
			}else{
				/** None of the case found, let it pass. */	
				return true;
			}
		}

	    #region Unsubscriber

		/** 
		 * Subscirbe is generic, if a mission occurs it will be used to 
		 * unregister an subscription
		 */
		private class Unsubscriber : IDisposable{
			private Dictionary<T, List<T>> observers;
			private T observer;
			private T observable;

			public Unsubscriber(Dictionary<T, List<T>> observers, T observer)
			{
				this.observers = observers;
				this.observer = observer;
				this.observable = default(T);
			}

			public Unsubscriber(Dictionary<T,List<T>> observers, T observer, T observable)
			{
				this.observers = observers;
				this.observer = observer;
				this.observable = observable;
			}

			public void Dispose()
			{
				lock (observers){
					// Removes this subscription only: one generic marker when observable is null.
					if (observer != null && observers.ContainsKey(observer)){
						observers[observer].Remove(observable);
					}
				}
			}
		}
		#endregion
	}

	public class MonitorEvent
	{
	    
	}

	public class MonitorEventArgs : EventArgs
	{
		private String Function {get; set;}
		private Object[] Parameters {get; set;}

		public MonitorEventArgs(String function, Object[] parameters)
		{
			Function = function;
			Parameters = parameters;
		}
	}

	public static class ListExtensions
	{
	    public static List<IDisposable> Subscribe(this IEnumerable<Object> list, Object observer, Monitor<Object> monitor)
	    {
	        List<IDisposable> disposers = new List<IDisposable>();
	        foreach (var i in list)
	        {
	            // Each item is subscribed through the specific-observable overload, so duplicates
	            // collapse.
	            disposers.Add(monitor.Subscribe(observer, i));
	        }
	        return disposers;
	    }
	}
}
