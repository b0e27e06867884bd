/*
 * Covers the screen with black at half opacity (alpha 128 of 255) and spins an 80-wide indicator
 * at the screen centre. It turns 180 degrees every 0.75 seconds, one full turn per 1.5 seconds,
 * without end.
 */
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Themes;
using CocosSharp;
using Microsoft.Xna.Framework;

namespace DorreVel.Shared.Renderers.Sprites {
	public class LoadingLayer : CCLayerColor {

        /// <summary>
		/// Loading icon that spins in the center of the screen
		/// </summary>
		public LoadingLayer () : base (new CCColor4B(0, 0, 0, 128)) {

            
            ASprite spinning = new ASprite("loading_indicator.png");
            spinning.AnchorPoint = new CCPoint(.5f, .5f);
            spinning.Position = new CCPoint((float)ScreenConfig.FullWidth / 2, (float)ScreenConfig.FullHeight / 2);
            spinning.SetWidth(80);
			AddChild(spinning);
			spinning.RunAction(new CCRepeatForever(new CCRotateBy(.75f, 180)));
			


        }

        
        

    }
}
