/*
 * Shows the call letters as a grid over a background scaled to the screen width, and reveals
 * covered call letters under a touch as it begins or moves, so dragging across the row uncovers
 * each letter passed. The constructor subscribes to the Call and to each letter's top layer; Draw
 * builds the grid layout, and the SetCallGridWidth and Shift methods work on that layout, so they
 * need Draw to have run.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using SOLRANEX.Games;
using SOLRANEX.Games.Crossword;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Games.Crossword.Sprites
{
  public class CallComponent : UIComponent
  {
    public Call Call { get; set; }
    
    public IList<CallLetterSprite> Letters;
    
    protected GridLayout _container;

    public CallComponent(Call call)
    {
      Call = call;
      Call.Subscribe(this);

      Background = new ASprite(ThemeManager.Map("crossword/call/background"), false);

      // Scales the background to 95% of the screen: with a 1000-pixel screen and an 800-wide
      // frame, the scale is 950/800 = 1.1875.
      Background.Scale = ((float)ScreenConfig.Width*0.95f) / Background.ContentSize.Width;

      Letters = new List<CallLetterSprite>();

      foreach (Letter l in call)
      {
        CallLetterSprite sprite = new CallLetterSprite(l);
        sprite.Top.Subscribe(this);
        Letters.Add(sprite);
      }

    }

    public override void Draw()
    {
      base.Draw();

      _container = new GridLayout(Call.Rows(), Call.Cols());
      // Auto-positioning is off while letters are pushed, and AutoPos is called once after all of
      // them are in.
      _container.AutoPosition = false;

      if (Background != null)
      {
        _container.Position = Background.CenterPoint(false);
      }
      else
      {
        Scale = (float)ScreenConfig.Width / Background.ContentSize.Width;
      }

      foreach (LetterSprite sprite in Letters)
      {
        _container.Push(sprite);
      }

      _container.AutoPosition = true;
      _container.AutoPos();

      Layout = _container;
    }

    public void SetCallGridWidth(float width)
    {
      // Applied through ScheduleOnce with zero delay rather than at once; e.g. width 900 over a
      // 600-wide container gives scale 1.5.
      _container.ScheduleOnce((arg) =>
      {
        _container.Scale = width / _container.ContentSize.Width;
      },0);
    }
    public void ShiftCallGridX(float x)
    {
      _container.PositionX += x;
    }
    public void ShiftCallGridY(float y)
    {
      _container.PositionY += y;
    }

    public void onSpriteTouchBegin(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      foreach (CallLetterSprite l in Letters)
      {
        // Only covered letters whose top layer contains the touch point are revealed, so repeated
        // events over a revealed letter do nothing.
        if (l.Top.HitTest(touch.Location) && !l.Letter.IsRevealed())
        {
          l.Letter.Reveal();
        }
      }
    }

    public void onSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      if (sprite.Equals(Background))
      {

      }
    }

    public void onSpriteTouchMoved(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      foreach (CallLetterSprite l in Letters)
      {
        if (l.Top.HitTest(touch.Location) && !l.Letter.IsRevealed())
        {
          l.Letter.Reveal();
        }
      }
    }
  }
}
