/*
 * Builds a frame animation that plays over the top layer of a crossword grid letter. The
 * constructor points Target at the letter's Top node and loads frames bubblepopFrame0 through
 * bubblepopFrame19 from the shared sprite frame cache, using names mapped through ThemeManager. It
 * then queues one CCAnimate on the inherited Actions list. Run and Finish add nothing to the base
 * behaviour.
 */
using System.Collections.Generic;
using CocosSharp;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Animations;
using SOLRANEX.Games.Crossword;

using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Animations

{
	public class BubblePop: AAnimation
	{
		CCAnimation BubbleFrames;
		LetterSprite _GridLetter;


		public BubblePop(LetterSprite gridLetterSprite){

			this._GridLetter = gridLetterSprite;
			Target = gridLetterSprite.Top;



			List<CCSpriteFrame> bubbleFrameList = new List<CCSpriteFrame>();

			/*The animation frames are named bubblepopFrame0,bubblepopFrame1,bubblepopFrame2..all the way to 19*/

			for (int i = 0; i <= 19; i++){
				CCSpriteFrame temp_frame = new CCSpriteFrame();
				temp_frame = CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("bubblepopFrame" + i.ToString())];
				bubbleFrameList.Add(temp_frame);
			}

			
			 // Twenty frames at 0.04 s each give a pop that lasts 0.8 s.
			 BubbleFrames = new CCAnimation(bubbleFrameList,0.04f);

			Actions.Add(new CCAnimate(BubbleFrames));


		}





		public override void Run(){
			base.Run();
		}

		public override void Finish(){
			base.Finish();
		}



	}
}
