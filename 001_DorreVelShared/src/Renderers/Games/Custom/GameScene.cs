/*
 * Scene with the default theme registered and loaded. Both data methods return null, and because
 * this class sets no UI, the inherited Draw does nothing while UI stays null.
 */
using DorreVel.Shared.Renderers.Themes;
using DorreVel.Shared.Renderers.Games.Custom.Themes.Default;
using DorreVel.Shared.Renderers.Sprites;
using CocosSharp;
using SOLRANEX.Games;
using DorreVel.Shared.Renderers.Games.Crossword;
using Xamarin.Forms;

namespace DorreVel.Shared.Renderers.Games.Custom {
	public class GameScene : AGameScene
	{
		public GameScene(CCGameView gameView) : base(gameView)
		{
			ThemeManager.getInstance().register(this, new DefaultTheme(this));
			ThemeManager.getInstance().SetTheme(this, "default").load();
        }

        protected override AGameObject Live(CustomCrosswordGameData data) {
			return null;
        }

        protected override AGameObject Dummy() {
			return null;
        }
	}
}
