/*
 * Water-theme word reveal built on GridWordReveal. The constructor adds a word-level sound action
 * on the first letter, picking the treasure or the normal word sound, and GetLetterAnimation picks
 * a fill effect for each letter by its state. isOverlappingLetter tells whether two words share a
 * tile, and Finish clears isQueued before the base finish.
 */
using System;
using System.Collections.Generic;
using DorreVel.Shared.Renderers.Games.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX.Games.Monitor;
namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations
{	
	public class GridWordRevealWater : GridWordReveal
	{
		public List <GridLetterSprite> _GridWord {get; set;}
		public bool isQueued { get; set; }

		public GridWordRevealWater(List<GridLetterSprite> sprites) : base(sprites){
			_GridWord = sprites;
			isQueued = false;
			// The list must be non-empty, since the first sprite carries the word sound action.
			if(IsTreasureWord(sprites)){
				GridLetterReveals.Add(new ActionAnimation(sprites[0], DispatchTreasureWordRevealSound),1,1);
			} 
			else {
				GridLetterReveals.Add(new ActionAnimation(sprites[0], DispatchWordRevealSound),1,1);
			}
		}
		/// <summary>
		/// Compares every letter pair with Equals and returns true if any pair matches. The break
		/// leaves only the inner loop, so the outer loop keeps scanning, but the result stays true
		/// once set.
		/// </summary>
		public bool isOverlappingLetter(GridWordRevealWater word)
		{
			bool overlapping = false;

			foreach(GridLetterSprite currentWordLetter in _GridWord)
			{
				for(int i=0; i<word._GridWord.Count; i++)
				{
					if(currentWordLetter.Equals(word._GridWord[i]))
					{
						overlapping = true; 
						break;
					}
				}
			}
			return overlapping;
		}

		private void DispatchTreasureWordRevealSound()
		{
			Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "crossword/grid/treasure_word_revealed");
		}
		private void DispatchWordRevealSound()
		{
			Monitor<object>.getInstance().dispatch("onPlaySoundEffect", "crossword/grid/word_revealed");
		}

		/// <summary>
		/// BONUS letters get the bonus fill. TREASURE letters get the treasure fill, plus a shine
		/// added with arguments 2, 2 when the whole word is a treasure word. Every other letter
		/// gets the plain fill.
		/// </summary>
		protected override DorreVel.Shared.Renderers.Animations.IAnimation GetLetterAnimation(GridLetterSprite sprite, bool treasureWord)
		{
			if(sprite.Letter.IsState("BONUS")){
				return new LetterFill(sprite,IsBonus:true);
			} else if (sprite.Letter.IsState ("TREASURE")) {
				DorreVel.Shared.Renderers.Animations.MultiAnimation multiAnimationContainer = new DorreVel.Shared.Renderers.Animations.MultiAnimation ();
				multiAnimationContainer.Add (new LetterFill (sprite, IsTreasure:true), 1, 1);
				if(treasureWord)
				{
					multiAnimationContainer.Add (new TreasureLetterShine (sprite), 2, 2);
				}
				return multiAnimationContainer;
			} else{
				return new LetterFill(sprite);
			}
		}

		public override void Finish (){
			isQueued = false;
			base.Finish ();
		}
	}	
}
