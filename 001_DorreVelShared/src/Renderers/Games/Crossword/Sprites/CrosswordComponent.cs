/*
 * Combines a call component and a component for the game's first grid, stacked vertically and
 * centred. Auto pauses both components' listeners and reveals the remaining call letters first, on
 * a staggered schedule; only once the whole call is revealed does a later Auto call reveal grid
 * letters whose character appears in the call. A lock guards the count of revealed call letters,
 * which is refreshed from the call's REVEALED states.
 */
using System;
using CocosSharp;
using DorreVel.Shared.Renderers.Layouts;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Crossword;
using SOLRANEX.Games.Utilities.States;

namespace DorreVel.Shared.Renderers.Games.Crossword.Sprites
{
  public class CrosswordComponent : AGameComponent
  {
    public CallComponent Call { get; set; }
    public GridComponent Grid { get; set; }
    public bool _Auto;
    protected int _CallAnimCount;
    public bool _CallLettersCleared;

    public CrosswordComponent(CrosswordGame crossword) : base(crossword)
    {
      _CallAnimCount = 0;
      _Auto = false;

      Call = new CallComponent(crossword.Call);
      AddComponent(Call);

      Grid = new GridComponent(crossword.Grids[0]);
      AddComponent(Grid);
      crossword.hasBonus();
    }
    /// <summary>
    /// Return the number of letters discovered in the call.
    /// </summary>
    /// <returns>The call letters found.</returns>
    public int getCallLettersFound()
    {
      lock (this)
      {
        return _CallAnimCount;
      }
    }
    /// <summary>
    /// Perform CalculateCallLettersFound to get an accurate count of the number of call letters found.
    /// </summary>
    public void CalculateCallLettersFound()
    {
      // Recomputes the count from the call's REVEALED state count; getCallLettersFound returns
      // only the value last stored here.
      lock (this)
        _CallAnimCount = Call.Call.StateCount("REVEALED");
    }

    public override void Draw()
    {
      base.Draw();

      VerticalLayout layout = new VerticalLayout();
      layout.HorizontalAlignment = FlowLayoutAlignment.Center;
      layout.Push(Call);
      layout.Push(Grid);

      Layout = layout;
    }

    public override void Auto()
    {
      _Auto = true;
      Call.PauseListeners(true);
      Grid.PauseListeners(true);

      if (!Call.Call.StateAll("REVEALED"))
      {
        _AutoCall();
      }
      else if (!Grid.Grid.StateAll("REVEALED"))
      {
        _AutoGame();
      }
    }

    private void _AutoCall()
    {
      // Reveals are spaced 0.2 s apart from 0.1 s, so covered letters fire at 0.1, 0.3, 0.5 s and
      // so on; revealed letters take no slot.
      float i = 0.1f;

      foreach (CallLetterSprite sprite in Call.Letters)
      {
        if (!sprite.Letter.IsRevealed())
        {
          sprite.ScheduleOnce((delay) =>
          {
            sprite.Letter.Reveal();
          }, i);

          i += 0.2f;
        }
      }
    }

    public void _AutoGame()
    {
      float i = 0.1f;

      foreach (GridLetterSprite sprite in Grid.Letters)
      {
        // Blank cells, revealed letters and characters absent from the call are skipped; the rest
        // fire every 0.15 s from 0.1 s, each starting any queued grid animations right after its
        // reveal.
        if (!sprite.Letter.IsRevealed() && !sprite.Letter.IsBlank() &&
            Call.Call.Contains(sprite.Letter.Character))
        {
          sprite.ScheduleOnce((delay) =>
          {
            sprite.Letter.Reveal();
            if (Grid.Animations.Animations.Count > 0)
            {
              Grid.Animations.Start();
            }
          }, i);

          i += 0.15f;
        }
      }
    }

    public void purgeHintState()
    {
        Call.Call.RemoveState("HINT");
        Grid.Grid.RemoveState("HINT");
    }
  }
}
