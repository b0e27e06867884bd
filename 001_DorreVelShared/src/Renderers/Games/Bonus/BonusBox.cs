using DorreVel.Shared.Renderers.Games.Wildtime;
using SOLRANEX.Games;

namespace DorreVel.Shared.Renderers.Games.Bonus
{
	/// <summary>
	/// A bonus box holding one letter; Auto reveals it.
	/// </summary>
	public class BonusBox : AGame
	{
		public char Letter { get; set; }
		public BonusBox(char letter) {
			Letter = letter;
		}

		public override void Auto()
		{
			Reveal();
		}
	}
}
