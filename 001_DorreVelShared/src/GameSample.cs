/*
 * Builds a sample crossword game from a fixed letter set and an 11 by 11 grid string, then calls
 * Reveal on calls[0][0].
 */
using SOLRANEX.Games.Crossword;

namespace DorreVel.Shared
{
	internal class GameSample
	{
		public void startCrosswordGame(){
			var calls = new Call(2,10);
			calls.Raw = "QEFMGSCOTIXJKBLZVYUA";

			var grid = new Grid(11,11,"  GATE  BOWS   E  M W P U L TOWELRANGE  N  EI I SEEK  FN V C  EDITG E O  Y  O TROPHY S VL S E OZONEAGE   R D RD  FUNERAL ");

			var game = new CrosswordGame(calls,grid);

			calls[0][0].Reveal();
		}
	}
}
