/*
 * Pulses a hint marker over a letter. The constructor creates a marker sprite (a call-tile variant
 * when the target's parent is a CallLetterSprite), attaches it, makes it the animation target, and
 * sets ten repeats of a scale-up to 130% and back. Start plays a sound, tags the letter HINT and
 * raises the marker. Finish removes the tag, resets the z-order and detaches the marker.
 */
using SOLRANEX.Games.Monitor;
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using DorreVel.Shared.Helpers;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class Hint : AAnimation
	{
		ASprite _Hint;
        int ZOrder;
        LetterSprite LetterSprite;

        /// <summary>
        /// Start and Finish use LetterSprite, and only this constructor sets it.
        /// </summary>
        public Hint(LetterSprite layer) : this(layer.Top)
        {
            LetterSprite = layer;
        }

        public Hint(ASprite target) : base (target)
		{ 
			if (target.Parent is CallLetterSprite)
            {
				_Hint = new ASprite (ThemeManager.Map ("crossword/call/tile/hint"));
			}
            else
            {
				_Hint = new ASprite (ThemeManager.Map ("crossword/hint"));
			}

			_Hint.Position = target.Position; 

			// For call letters the marker is added to the parent as a sibling of the target;
			// otherwise it becomes a child of the target.
			if (target.Parent is CallLetterSprite)
            {
				Target.Parent.AddChild (_Hint);
			} 
			else
            {
				Target.AddChild (_Hint);
			}
			ZOrder = 50000;
			
			Target = _Hint; 

			Repeat = 10;

			// 130/100 followed by 100/130 multiplies back to 1, so each of the ten repeats ends at
			// the starting scale.
			Actions.Add (new CCScaleBy (0.3f, (130f / 100)));
			Actions.Add (new CCScaleBy (0.3f, (100f/130f))); 
		}


		public override bool Start ()
		{
 			Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "crossword/hint");
            LetterSprite.Letter.Add ("HINT");
			HelperFunctions.BubbleAnimationToTop (Target);
			return base.Start ();
		}


		public override void Finish ()
		{
            LetterSprite.Letter.Remove ("HINT");
			HelperFunctions.resetZOrder (Target);
			_Hint.RemoveFromParent (true);
			base.Finish ();
		}


	}
}
