/*
 * A scene that passes the game view to AGameScene and returns null from both Dummy and Live, so it
 * supplies no game object of its own.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX.Games;
using SOLRANEX.Forms.Controllers;
using DorreVel.Shared.Renderers.Games.Crossword;

namespace DorreVel.Shared.Renderers.Games
{
    public class InitScene : AGameScene, IDrawable
    {
        public InitScene(CCGameView gameView) : base(gameView)
        {
        }

        protected override AGameObject Dummy()
        {
            return null;
        }

        protected override AGameObject Live(CustomCrosswordGameData data)
        {
            return null;
        }
    }
}
