/*
 * Holds one crossword game's raw data as strings, integer lists and counts, with a constant plugin
 * name and a logging test switch. GameScene.Live reads the call and grid letters, the three
 * position lists, the bonus word and the messages from it. For some price points it also reads the
 * multiplier.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tuple = System.String;
using SOLRANEX.Core.Services.Game.InteractiveGames;

namespace DorreVel.Shared.Renderers.Games.Crossword
{
	/// <summary>
	/// Custom Game Data has additional attributes and operation to conform to this specific implementation of the App.
	/// 
	/// </summary>
	public class CustomCrosswordGameData
	{

		public int PricePoint { get; set; }
		public String BonusWord { get; set; }
		public String BonusWordPrize { get; set; }
		public List< int > CallBonus { get; set; }
		public String CallLetters { get; set; }
		public String Config { get; set; }
		public List< int > GridBonus { get; set; }
		public String GridLetters { get; set; }
		public List< int > GridTheme { get; set; }
		public int Id { get; set; }
		public Messages Messages { get; set; }
		public int MatchBonusWord { get; set; }
		public int MatchCallBonus { get; set; }
		public int MatchGridBonus { get; set; }
		public int MatchGridTheme { get; set; }
		public int MatchWords { get; set; }
		public String Multiplier { get; set; }

		public string Plugin {
			get { return "cashword"; }
		}

		/// <summary>
		/// Write-only. Setting true only logs "Generate Dummy" through Dummy, and setting false
		/// does nothing.
		/// </summary>
		public bool TestData {
			set {
				if (value) {
					Dummy ();
				}
			}
		}

		public void Dummy() {

			Console.WriteLine ("Generate Dummy");

		}

		/// <summary>
		/// Lists only Id, Config and the two letter strings, each on its own line.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[CusomtCrosswordGameData:\n Id: {0}\n Config: {1}\n Call Letters: {2}\n Grid Letters: {3}]", Id, Config, CallLetters, GridLetters);
		}

	}
}
