/*
 * Animates one instant-win line in sequence. It starts hidden at zero height, waits its delay,
 * then over 0.66 s moves by the offset, fades in and grows back to its scale. It holds for 1.5 s,
 * then fades out while rising 50 units.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class InstantWinAnimationComponent : AAnimation
	{
		public InstantWinAnimationComponent(ASprite sprite, CCLayer layer, CCPoint moveByPoint, float delay) : base(layer)
		{
			Target = sprite;
			Sequence = true;
			// The scale is read before SetHeight(0) shrinks the sprite, so the CCScaleTo below can
			// restore it.
			float scale = sprite.ScaleY;
			sprite.SetHeight (0);
			Actions.Add (new CCFadeOut (0));
			Actions.Add (new CCDelayTime (delay));

			Actions.Add (new CCSpawn (new CCMoveBy (.66f, moveByPoint), new CCFadeIn (.66f), new CCScaleTo (.66f, scale)));
			Actions.Add (new CCDelayTime (1.5f));
			Actions.Add (new CCSpawn (new CCFadeOut (.5f), new CCMoveBy (.5f, new CCPoint (0, 50))));

			layer.AddChild (sprite, 25);
		}

		public override void Run ()
		{
			base.Run ();
		}
	}
}
