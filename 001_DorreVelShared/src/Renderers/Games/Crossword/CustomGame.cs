/*
 * Crossword game object extended with a bonus word, three position lists, a multiplier character
 * and messages. GameScene builds it from a Call and a Grid. It then overwrites the lists and
 * fields, either from CustomCrosswordGameData or from fixed dummy values.
 */
using System;
using System.Collections.Generic;
using SOLRANEX.Games.Grid;
using SOLRANEX.Games.Crossword;
using Tuple = System.String;

namespace DorreVel.Shared.Renderers.Games.Crossword
{
	/// <summary>
	/// Custom game has additional attributes and operators to conform
	/// to this specific implementation of the app.
	/// 
	/// </summary>
	/// 

    using DorreVel.Shared.Helpers;
    using SOLRANEX.Core.Dependencies;
    using SOLRANEX.Core.Services.Game.InteractiveGames;
    using Messages = SOLRANEX.Core.Services.Game.InteractiveGames.Messages;
	
	public class CustomGame : CrosswordGame
	{

		public String call { get; set; }

		public String grid { get; set; }
        public String bonus { get; set; }
		public List< int > bonus_poss { get; set; }
		public List< int > mult_poss { get; set; }
		public List< int > treasure_poss { get; set; }
		public char multiplier { get; set; }
		public Messages message { get; set; }

        /// <summary>
        /// Starts the three lists empty so they are non-null until a caller replaces them. The
        /// call, grid, bonus and message properties stay null, and multiplier stays '\0'.
        /// </summary>
        public CustomGame(Call call, Grid grid) : base(call, grid) {
            bonus_poss = new List<int> ();
            mult_poss = new List<int> ();
            treasure_poss = new List<int> ();
        }
	}
}
