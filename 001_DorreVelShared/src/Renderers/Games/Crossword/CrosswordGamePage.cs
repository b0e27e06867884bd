/*
 * Game page that passes fixed arguments to ABaseGamePage and leaves InitializeGameScene empty, so
 * it sets up no scene of its own.
 */
using Xamarin.Forms;
using CocosSharp;
using DorreVel.Shared.Pages;
using SOLRANEX.Core.Dependencies;
using SOLRANEX.Core.Services.AssetLoader;

namespace DorreVel.Shared.Renderers.Games.Crossword
{
	public class CrosswordGamePage : ABaseGamePage
	{
		public CrosswordGamePage () : base (600, true) {}

		protected override void InitializeGameScene (CCGameView gameView)
		{
			
		}

	}
}
