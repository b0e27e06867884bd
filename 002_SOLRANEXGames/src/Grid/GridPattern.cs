namespace SOLRANEX.Games.Grid
{
	/** 
	 * A grid pattern
	 */
	public class GridPattern
	{
        /// <summary>
        /// Nothing shown ever sets this value.
        /// </summary>
        public string Pattern {get; set;}

		/// An Enumeration defines the states of the grid pattern.
		public enum States{BLANK, FILLED};

		/// <summary>
		/// The argument is not stored; Pattern stays null.
		/// </summary>
		public GridPattern(int[] pattern)
		{
		}
	}
}
