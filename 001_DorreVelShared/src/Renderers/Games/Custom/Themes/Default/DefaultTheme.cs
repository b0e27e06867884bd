/*
 * Game theme named "default", the same string Custom.GameScene passes to SetTheme.
 */
using DorreVel.Shared.Renderers.Games;
using DorreVel.Shared.Renderers.Games.Custom;
using CocosSharp;


namespace DorreVel.Shared.Renderers.Games.Custom.Themes.Default
{
	public class DefaultTheme : GameTheme {
		public DefaultTheme(AGameScene scene) : base(scene, "default") {}
	}
}
