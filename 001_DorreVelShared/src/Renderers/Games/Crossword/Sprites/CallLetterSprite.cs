/*
 * Draws one call letter as stacked layers and reports its reveal through the Monitor dispatcher.
 */
using System;
using CocosSharp;
using SOLRANEX.Games.Crossword;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Layouts;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Utilities.States;

namespace DorreVel.Shared.Renderers.Games.Crossword.Sprites
{
  public class CallLetterSprite : LetterSprite
  {
    public CallLetterSprite(Letter letter) : base(letter)
    {
      // A–Z letters get a letter frame then a covered tile; other characters get only the covered
      // tile, and whichever layer came first is hidden.
      if (letter.Character >= 'A' && letter.Character <= 'Z')
      {
        Add("crossword/letter/call/" + letter.ToString().ToUpper(), false);
      }

      Add("crossword/call/tile/covered", false);

      Layers[0].Visible = false;
    }

    public void onStateAdded(Letter l, State s)
    {
      // State events are filtered to this sprite's own letter; a REVEALED state then dispatches
      // onCrosswordCallReveal.
      if (Letter.Equals(l))
      {
        base.onStateAdded(l, s);

        if (s.Equals("REVEALED"))
        {
          Monitor<object>.getInstance().dispatch(this, "onCrosswordCallReveal");
        }
      }
    }

    public void onSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      if (Layers.Contains(sprite))
      {
        base.onSpriteTouchEnded(sprite, touch, touchEvent);
      }

    }
  }
}
