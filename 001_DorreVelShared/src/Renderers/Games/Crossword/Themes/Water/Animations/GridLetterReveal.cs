/*
 * Pops the bubble over a letter tile, then shows the uncovered tile. The top layer plays a
 * 20-frame bubble-pop while a sound, chosen by whether the letter is in the TREASURE state, is
 * scheduled 0.375 s later. On Finish the top layer's opacity is set back to full, the bottom and
 * letter layers switch to uncovered frames picked by sprite type and letter state, and the bottom
 * layer copies the letter layer's scale. Instant-win letters start the reveal from the
 * constructor.
 */
using CocosSharp;
using System;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{
	public class GridLetterReveal : AAnimation
	{
        public LetterSprite _GridLetter; 
		public GridLetterReveal(LetterSprite gridLetterSprite)
		{ 
            _GridLetter = gridLetterSprite;
			Target = gridLetterSprite.Top;
			float delay = 0.375f;
			string soundName; 
			if(gridLetterSprite.Letter.IsState("TREASURE"))
			{
				soundName = "crossword/grid/treasure_letter_revealed";
			}
			else
			{
				soundName = "crossword/grid/revealed";
			}
			// The sound is scheduled on the target 0.375 s after this call runs, so it plays
			// partway through the 0.5 s pop (20 frames × 0.025 s).
			CCCallFunc playSound = new CCCallFunc (() => Target.ScheduleOnce ((arg) =>
				                                              Monitor<object>.getInstance ().dispatch ("onPlaySoundEffect", soundName), delay));
			Actions.Add(new CCSpawn(playSound, 
				new CCAnimate(AnimationUtil.BuildFrameAnimation("bubblepopFrame",20,0.025f))));

			if(gridLetterSprite is InstantWinLetterSprite){
				Start ();
			}

		}

		public override void Run ()
		{
			base.Run ();
		}

		public override void Finish ()
		{
			_GridLetter.Top.Opacity = 255; 

			if (_GridLetter is GridLetterSprite) {
				if (_GridLetter.Letter.IsState ("BONUS")) 
				{
					_GridLetter.Bottom.SetSpriteFrame (ThemeManager.Map ("crossword/grid/tile/uncovered"));
					// Letter frame names end with the letter's text in upper case, so each letter
					// maps to its own frame within the state's folder.
					_GridLetter.Layers [1].SetSpriteFrame (ThemeManager.Map ("crossword/letter/Bonus/" + _GridLetter.Letter.ToString ().ToUpper ()));
				} else if (_GridLetter.Letter.IsState ("TREASURE")) 
				{
					_GridLetter.Bottom.SetSpriteFrame (ThemeManager.Map ("crossword/grid/treasure/tile/uncovered"));
					_GridLetter.Layers [1].SetSpriteFrame (ThemeManager.Map ("crossword/letter/Treasure/" + _GridLetter.Letter.ToString ().ToUpper ()));
				} else {
					_GridLetter.Bottom.SetSpriteFrame (ThemeManager.Map ("crossword/grid/tile/uncovered"));
					_GridLetter.Layers [1].SetSpriteFrame (ThemeManager.Map ("crossword/letter/latex/" + _GridLetter.Letter.ToString ().ToUpper ()));
				}
			} else if (_GridLetter is InstantWinLetterSprite) {
				_GridLetter.Bottom.SetSpriteFrame (ThemeManager.Map ("crossword/grid/tile/uncovered"));
				_GridLetter.Layers [1].SetSpriteFrame (ThemeManager.Map ("crossword/water/instantwin/Uncovered/" + _GridLetter.Letter.ToString ().ToUpper ()));
			}

			// Copying the letter layer's scale sizes the swapped bottom tile to match the letter
			// layer.
			_GridLetter.Bottom.ScaleX = _GridLetter.Layers [1].ScaleX;
			_GridLetter.Bottom.ScaleY = _GridLetter.Layers [1].ScaleY;
			base.Finish ();
		}

	}
}
