/*
 * Draws one grid cell: A–Z letters get a letter layer under a covered tile drawn at opacity 100 of
 * 255, and other characters a single blank tile. Tapping a covered letter tries to reveal it; when
 * Reveal fails it dispatches onCrosswordNegativeFeedback and plays the NegativeFeedback animation
 * if one is set.
 */
using System;
using CocosSharp;
using SOLRANEX.Games.Crossword;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Layouts;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Utilities.States;
using DorreVel.Shared.Renderers.Games.Crossword.Animations;
using SOLRANEX.Games;

namespace DorreVel.Shared.Renderers.Games.Crossword.Sprites
{
  public class GridLetterSprite : LetterSprite
  {
    public IAnimation NegativeFeedback { get; set; }

    public GridLetterSprite(Letter letter) : base(letter)
    {
      if (letter.Character >= 'A' && letter.Character <= 'Z')
      {
        Add("crossword/letter/" + letter.ToString().ToUpper(), false);
        Add("crossword/grid/tile/covered", false);
        Layers[1].Opacity = 100;
      }
      else
      {
        Add("crossword/grid/tile/blank", false);
      }
    }

    public bool onBeforeSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      if (Layers.Contains(sprite))
      {
        // Returns false for blank cells and for a failed Reveal, and true for revealed letters,
        // successful reveals and touches on other sprites.
        if (Letter.IsBlank())
          return false;

        // Reveal is only called for covered letters, and its false result is what triggers the
        // negative feedback.
        if (!Letter.IsRevealed() && (!Letter.IsBlank()) && !Letter.Reveal())
        {
          Monitor<object>.getInstance().dispatch(this, "onCrosswordNegativeFeedback");
          if (NegativeFeedback != null)
            NegativeFeedback.Start();
          return false;
        }
      }

      return true;
    }

    public void onAfterSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      if (Layers.Contains(sprite))
      {
        base.onAfterSpriteTouchEnded(sprite, touch, touchEvent);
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
