using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Games
{
	/// <summary>
	/// Empty subclass; it takes everything from ARenderer.
	/// </summary>
	public class GameRenderer : ARenderer {
	}
}
