/*
 * Draws one crossword letter and reacts to its state changes. It subscribes to the Letter and
 * ignores callbacks about other letters. When HINT is added it dispatches a monitor event and
 * starts the Hint animation. REVEALED does the same with the Reveal animation, and removing HINT
 * finishes the hint. A touch that ends on one of its own layers clears HINT, which in turn ends
 * the hint animation through onStateRemoved.
 */
using System;
using CocosSharp;
using SOLRANEX.Games.Crossword;
using SOLRANEX.Games.Utilities.States;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Sprites;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Games.Crossword.Sprites
{
    public class LetterSprite : SpriteLayer
    {
        public Letter Letter { get; set; }
        public IAnimation Hint { get; set; }
        public IAnimation Reveal { get; set; }

        public LetterSprite(Letter letter)
        {
            Letter = letter;
            // This subscription is what routes the letter's state changes into onStateAdded and
            // onStateRemoved.
            Letter.Subscribe(this);

            AnchorPoint = new CCPoint(0.5f, 0.5f);
        }
        public void onStateAdded(Letter l, State s)
        {
            if (s.Equals("HINT") && Letter.Equals(l))
            {
                Monitor<object>.getInstance().dispatch(this, "onCrosswordLetterHint");
                // Hint and Reveal are optional; when they are null, only the monitor event is
                // sent.
                if (Hint != null)
                {
                    Hint.Start();
                    Hint.Subscribe(this);
                }
            }
            else if (s.Equals("REVEALED") && Letter.Equals(l))
            {
                Monitor<object>.getInstance().dispatch(this, "onCrosswordLetterReveal");
                if (Reveal != null)
                {
                    Reveal.Subscribe(this);
                    this.Reveal.Start();
                }
            }
        }

        public void onStateRemoved(Letter l, State s)
        {
            if (s.Equals("HINT") && l.Equals(Letter) && Hint != null)
            {
                this.Hint.Finish();
            }
        }

        public void onAfterSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
        {
            // The Layers check limits the reaction to touches on this sprite's own layers, and
            // HINT is removed only when it is set.
            if (Layers.Contains(sprite) && Letter.IsState("HINT"))
            {
                Letter.Remove("HINT");
            }
        }

        public void onSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
        {
            Layers.Contains(sprite);
        }
    }
}
