/*
 * Flashes a sprite red for invalid input. It tints to pure red over 0.3 s while an invalid-input
 * sound fires, then tints back to white (255, 255, 255), which shows the sprite's own colours.
 */
using CocosSharp;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class NegativeFeedback : AAnimation
	{
		public NegativeFeedback(ASprite target) : base (target)
		{ 
			CCCallFunc playSound = new CCCallFunc (() => Monitor<object>.getInstance ().dispatch ("onPlaySoundEffect", "crossword/grid/invalid"));
			
			Actions.Add (new CCSpawn (new CCTintTo (.3f, 255, 0, 0), playSound));
			
			Actions.Add (new CCTintTo (.3f, 255, 255, 255));
		}

		public override void Finish ()
		{
			base.Finish ();
		}

	}
}
