using DorreVel.Shared.Renderers.Games.Wildtime;
using SOLRANEX.Games;

namespace DorreVel.Shared.Renderers.Games.Bonus
{
	/// <summary>
	/// A bonus box holding one letter; Auto reveals it and there is no hint.
	/// </summary>
	public class BonusBox : AGame
	{
		public char Letter { get; set; }
		public BonusBox(char letter) {
			Letter = letter;
		}

		public override AGameObject Hint()
		{
			return null;
		}

		public override void Auto()
		{
			Reveal();
		}
	}
}
