/*
 * Loops a sparkle over a treasure tile. A single sparkle sprite, one third of the tile's width,
 * visits each point of the chosen position set in turn: it appears, plays a 5-frame animation,
 * hides, and pauses 0.25 s before the next point. The position set index picks three, two or three
 * points given as fractions of the tile size. The whole sequence repeats uint.MaxValue times.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Sprites;
using System.Collections.Generic;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class TreasureLetterSparkle : AAnimation
	{
        public CCNode GLS;

        public ASprite _Sparkle { get; set; }

        private const int _NumPhases = 3; 
		private CCPoint[] _Positions;
        private int _CurrentPhase { get; set; }


        public TreasureLetterSparkle (CCNode target, int positionSet = 0) : base(target)
		{
            GLS = target; 
			_CurrentPhase = 0;

			float width = target.ContentSize.Width;
			float height = target.ContentSize.Height;

			_Sparkle = new ASprite (ThemeManager.Map ("crossword/grid/treasure/tile/sparkle0"));
			_Sparkle.SetWidth (width / _NumPhases);
			
			// positionSet must be 0, 1 or 2; any other value leaves _Positions unset, and the
			// foreach below then throws.
			if (positionSet == 0) {
				_Positions = new CCPoint[] {
					new CCPoint (width / 4, height / 4),
					new CCPoint (width * 3 / 4, height / 3),
					new CCPoint (width / 2, height * 4 / 5)
				};
			} else if (positionSet == 1) {
				_Positions = new CCPoint[] {
					new CCPoint (width * 2 / 4, height * 4 / 5),
					new CCPoint (width * 2 / 3, height * 4 / 5 - 5),
				};
			} else if (positionSet == 2) {
				_Positions = new CCPoint[] {
					new CCPoint (width * 2 / 4, height * 4 / 5),
					new CCPoint (width * .96f, height * 4 / 5 - 5),
					new CCPoint (width / 4, height * 4 / 6),
				};
			}

			Repeat = uint.MaxValue;
			Sequence = true;


			List<CCAnimation> animations = new List<CCAnimation> ();

			// Each point takes 0.5 s of animation (5 × 0.1 s) plus a 0.25 s pause, so set 0 loops
			// every 2.25 s.
			foreach (CCPoint position in _Positions) {
				Actions.Add (new CCFadeIn (0));
				Actions.Add (new CCMoveTo (0, position));
				Actions.Add (new CCAnimate (AnimationUtil.BuildFrameAnimation ("crossword/grid/treasure/tile/sparkle", 5, 0.1f)));
				Actions.Add (new CCFadeOut (0));
				Actions.Add (new CCDelayTime (.25f));
			}

		// The actions run on the sparkle sprite, which is parented to the tile, so the positions
		// are in the tile's local coordinates.
		Target = _Sparkle;

		target.AddChild (_Sparkle);
		}
	}
}
