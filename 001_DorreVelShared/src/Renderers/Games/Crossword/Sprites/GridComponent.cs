/*
 * Renders a crossword grid as one GridLetterSprite per grid letter, laid out to 99% of screen
 * width. It subscribes to the grid, every word, every letter and each sprite's top layer, then
 * turns REVEALED states into Monitor dispatches: a letter reveal carries its sprite and a word
 * reveal carries the list of its sprites. Draw lets a listener veto drawing the child components,
 * and RemoveEmptyCells fills non-letter cells once Draw has built the layout.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using SOLRANEX.Games;
using SOLRANEX.Games.Crossword;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Utilities.States;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Games.Crossword.Animations;

namespace DorreVel.Shared.Renderers.Games.Crossword.Sprites
{
  public class GridComponent : UIComponent
  {
    public Grid Grid { get; set; }
    public IList<GridLetterSprite> Letters;

    public GridComponent(Grid grid)
    {
      Grid = grid;
      Grid.Subscribe(this);
      foreach (Word w in Grid.Words)
      {
        w.Subscribe(this);
      }

      Letters = new List<GridLetterSprite>();

      foreach (Letter l in Grid)
      {
        GridLetterSprite sprite = new GridLetterSprite(l);
        sprite.Top.Subscribe(this);
        l.Subscribe(this);
        Letters.Add(sprite);
      }
    }

    public override void Draw()
    {

      // Child components are drawn and attached only when the onBeforeComponentDraw dispatch
      // returns true; the letter layout is built either way.
      if (Monitor<object>.getInstance().dispatch(this, "onBeforeComponentDraw"))
      {
        foreach (UIComponent component in UIComponents)
        {
          component.Draw();
          AddChild(component);
        }
      }

      GridLayout layout;

      layout = new GridLayout(Grid.Rows(), Grid.Cols());

      layout.AutoPosition = false;

      foreach (GridLetterSprite sprite in Letters)
      {
        layout.Push(sprite);
      }

      layout.AutoPosition = true;
      // Fits the layout to 99% of screen width: a 1200-wide layout on a 1000-pixel screen gets
      // 990/1200 = 0.825.
      layout.Scale = ((float)ScreenConfig.Width*0.99f) / layout.ContentSize.Width;
      layout.AutoPos();

      Layout = layout;

      Monitor<object>.getInstance().dispatch(this, "onAfterComponentDraw");
    }
    
    public void RemoveEmptyCells()
    {
      // Side of one scaled tile, taken from the first letter sprite, e.g. a 64-wide frame at
      // ScaleX 1.5 gives 96; Letters must be non-empty and each cell's first child must be a
      // GridLetterSprite.
      float l = (Letters[0].ContentSize.Width*Letters[0].ScaleX);
      foreach (List<GridCell> row in ((GridLayout) Layout).Cells)
      {
        foreach (GridCell cell in row)
        {
          GridLetterSprite sprite = (GridLetterSprite) cell.Children[0];
          if (sprite.Letter.Character < 'A' || sprite.Letter.Character > 'Z')
          {
            // Cells whose character is outside A–Z get an empty node of that size added.
            CCNode cctempex = new CCNode();
            cctempex.ContentSize = new CCSize(l, l);
            cell.AddChild(cctempex);
          }
        }
      }
    }

    #region Monitor
    public void onStateAdded(Letter l, State s)
    {
      if (s.Equals("REVEALED") && Grid.Contains(l))
      {
        // Linear search for the sprite of the revealed letter; if none matches it stays null and
        // is dispatched as null.
        GridLetterSprite gridLetterSprite = null;
        foreach (GridLetterSprite g in Letters)
        {
          if (g.Letter.Equals(l))
          {
            gridLetterSprite = g;
            break;
          }
        }

        Monitor<object>.getInstance().dispatch(this, "onCrosswordGridLetterReveal", gridLetterSprite);

      }
    }

    public void onStateAdded(Word w, State s)
    {
      if (s.Equals("REVEALED"))
      {
        // Sprites are gathered in the order of Letters, not in the word's own order.
        List<GridLetterSprite> sprites = new List<GridLetterSprite>();
        foreach (GridLetterSprite sprite in Letters)
        {
          if (w.Letters.Contains(sprite.Letter))
          {
            sprites.Add(sprite);
          }
        }

        Monitor<object>.getInstance().dispatch(this, "onCrosswordGridWordReveal", sprites);
      }
    }

    #endregion

    public void onAfterSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      foreach (GridLetterSprite g in Letters)
      {
        if (g.Layers.Contains(sprite))
        {
          // Starts queued animations when the touched sprite is a layer of any letter sprite in
          // this grid.
          if (Animations.Animations.Count > 0)
          {
            Animations.Start();
          }
        }
      }
    }
    
    public void onSpriteTouchEnded(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    { }

    public void onSpriteTouchMoved(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    { }
  }
}
