using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Games
{
	/// <summary>
	/// Empty subclass: Draw does nothing and the rest comes from ARenderer.
	/// </summary>
	public class GameRenderer : ARenderer {
		public override void Draw() {
		}
	}
}
