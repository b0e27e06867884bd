/*
 * Water-theme letter tile for the instant-win grid. Uppercase A–Z letters get a covered map tile,
 * a letter-specific covered image and a covered grid overlay, and Reveal starts the grid reveal
 * animation on the tile.
 */
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using SOLRANEX.Games.Crossword;

namespace DorreVel.Shared.Renderers.Games.Crossword.Themes.Water.Sprites
{
    public class InstantWinLetterSprite : LetterSprite
    {
        public IAnimation NegativeFeedback { get; set; }

        public InstantWinLetterSprite(Letter letter) : base(letter)
        {
            if ((int)letter.Character >= (int)'A' && (int)letter.Character <= (int)'Z')
            {
                Add("crossword/map/Covered", false);
                Add("crossword/water/instantwin/Covered/" + letter.ToString().ToUpper(), false);
                Add("crossword/grid/tile/covered", false);
                // The first layer is centred on the second, and the overlay is drawn at 150 of 255
                // opacity. Characters outside A–Z add no layers here.
                Layers[0].Position = Layers[1].CenterPoint();
                Layers[2].Opacity = 150;
            }
        }

        public void Reveal()
        {
            new Themes.Water.Animations.GridLetterReveal(this);
        }
    }
}
