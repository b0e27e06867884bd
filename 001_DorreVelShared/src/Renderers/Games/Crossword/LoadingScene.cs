/*
 * Empty CocosSharp scene bound to the given game view, adding no nodes or behaviour beyond
 * CCScene.
 */
using System.Collections.Concurrent;
using CocosSharp;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword
{	
	public class LoadingScene : CCScene
	{
		public LoadingScene (CCGameView gameView) : base (gameView) {}
	}
	
}
