/*
 * Reveals a call letter by animating its top layer: a bounce-eased rotate-and-shrink plays and
 * then reverses, while the layer fades out after a half-second delay. When the animation finishes,
 * the call letter sprite removes that top layer.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class CallLetterReveal : AAnimation
	{
		private ASprite targetSprite;
		int ZOrder;
		public CallLetterSprite letterSprite;
		public CallLetterReveal(CallLetterSprite target) : base(target.Top)
		{
			letterSprite = target;
			Sequence = false;
			ZOrder = 0; 

			CCRotateBy rotate = new CCRotateBy(0.25f, 20f); 
			CCScaleBy scale = new CCScaleBy (0.4f, 0.7f);

			CCSpawn spawn = new CCSpawn (rotate,scale);

			CCFadeOut bubbleOut = new CCFadeOut (0.4f); 
			CCSequence bubbleFade = new CCSequence (new CCDelayTime (0.5f), bubbleOut); 

			// spawn.Reverse() undoes the 20-degree turn and the 0.7 scale, so the layer ends at
			// its starting angle and size.
			CCEaseBounceOut easeOut = new CCEaseBounceOut (new CCSequence (spawn, spawn.Reverse ()));

			Actions.Add (new CCSpawn (easeOut, bubbleFade));

		}

		public override bool Start ()
		{
			return base.Start ();
		}


		public override void Finish ()
		{
			// The top layer is detached from its call letter before base.Finish runs.
			letterSprite.Remove(Target as ASprite, true);
			base.Finish ();
		}
	}
}
