using System;

namespace SOLRANEX.Games
{
	/**
	 * A new maintainable game
	 */
	public abstract class AGame : AGameObject
	{
        public int id { get; set; }
        public bool paused { get; set; }
        public DateTime start_time { get; set; }
        public DateTime end_time { get; set; }
        public bool skipped { get; set; }

	    /**
		 * Constructor
		 */
		public AGame(){
			start_time = new DateTime ();
			end_time = new DateTime ();
			skipped = false;
		}

		/**
		 * Start method for the game
		 * Begin the game play.
		 */
		public void start(){
			start_time = DateTime.Now;
			Monitor.Monitor<Object>.getInstance().dispatch (this, "onGameStart", new Object[]{this});
		}

		/**
		 * Skip method for the game
		 * It notifies all the subscribers and setss the skipped flag to true.
		 */
		public void skip(){
			// The flag is set before end() so that onGameEnd subscribers already see the game as
			// skipped.
			skipped = true;
			Add ("SKIPPED");
			// end() dispatches onGameEnd before onGameSkip is sent.
			end ();
			Monitor.Monitor<Object>.getInstance().dispatch (this, "onGameSkip", new Object[]{this});
		}

		/**
		 * End method for the game.
		 * It notifies all the subscribers and adds the COMPLETE state.
		 */
		public void end(){
			end_time = DateTime.Now;
			// Add is a no-op if COMPLETE is already present, but onGameEnd is still dispatched on
			// every call.
			Add("COMPLETE");
			Monitor.Monitor<Object>.getInstance().dispatch (this, "onGameEnd", new Object[]{this});
		}

		/**
		 * isSkipped method.
		 * @return		true if game was skipped
		 */
		public bool isSkipped(){
			return Contains("SKIPPED");
		}

		/**
		 * Pause method for the game.
		 * It notifies all the subscribers and adds the PAUSED state
		 */
		public void pause(){
			Add("PAUSED");
			Monitor.Monitor<Object>.getInstance().dispatch (this, "onGamePause", new Object[]{this});
		}

		/**
		 * Resume method for the game
		 * It notifies all the subscribers and removes the PAUSED state
		 */
		public void resume(){
			// onGameResume is dispatched even when PAUSED was not set or the removal was vetoed.
			Remove("PAUSED");
			Monitor.Monitor<Object>.getInstance().dispatch (this, "onGameResume", new Object[]{this});
		}

		/**
		 * Update method for the game.
		 * It nnotifies all the subscribers
		 */
		public void update(){
			Monitor.Monitor<Object>.getInstance().dispatch (this, "onGameUpdate", new Object[]{this});
		}

		/**
		 * Abstract method defining hint for a particular game.
		 */
		public abstract AGameObject Hint ();
	
		/**
		 * Abstract method defining auto play for a particular game.
		 */
		public abstract void Auto ();

		/**
		 * duration method
		 * @return		the time duration in seconds
		 */
		public double duration(){
			// From start to end; 0 until both are recorded.
			return (end_time - start_time).TotalSeconds;
		}

		/**
		 * isOver method.
		 * @return		always true.
		 */
		public bool isOver(){
			return true;
		}

		}
}
