/*
 * Defines crossword tile effects built on AAnimation, each filling its Actions list with
 * CocosSharp actions and, in several cases, swapping Target from the passed node to an overlay
 * sprite created here. The match glow, reveal flash and hint overlays are attached in Start, Run
 * or the constructor and removed in Finish, so Finish must follow the step that attached them.
 * GridLetterMatch, Hint and CallLetterReveal lift their node's drawing order while running and
 * restore it in Finish. GridWordReveal groups one per-letter animation per sprite in a
 * MultiAnimation and finishes when that group reports completion.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Games.Crossword.Sprites;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using DorreVel.Shared.Helpers;

namespace DorreVel.Shared.Renderers.Games.Crossword.Animations
{
  public class Fadeout : AAnimation
  {
    public Fadeout(CCNode target) : base(target)
    {
      // Tints toward a dark grey (RGB 100,100,100) over 1.5 seconds; the constructor starts it at
      // once, so creating a Fadeout is enough to play it.
      Actions.Add(new CCTintTo(1.5f, 100, 100, 100));
      
      Start();
    }

    public override void Finish()
    {
      base.Finish();
    }
  }
  
  public class GridLetterMatch : AAnimation
  {
    protected GridLetterSprite GridLetterSprite;
    private ASprite _Glow;
    private int ZOrder;

    public GridLetterMatch(GridLetterSprite gridLetterSprite)
    {
      GridLetterSprite = gridLetterSprite;
      
      // The glow is built here but only attached to the tile's Bottom layer in Start; it starts
      // disabled and at opacity 50 of 255, then grows by 1.25 and fades out, each over half a
      // second.
      _Glow = new ASprite(ThemeManager.Map("crossword/grid/tile/effect/match"), false);
      
      _Glow.Position = new CCPoint(GridLetterSprite.Bottom.CenterPoint(false));
      _Glow.SetEnabled(false);

      Target = _Glow;
      Actions.Add(new CCScaleBy(0.5f, 1.25f));
      Actions.Add(new CCFadeOut(0.5f));
      
      _Glow.Opacity = 50;

    }
    
    public override bool Start()
    {
      GridLetterSprite.Bottom.SetSpriteFrame(ThemeManager.Map("crossword/grid/tile/matched"));
      GridLetterSprite.Bottom.AddChild(_Glow, 0);
      
      // Saves the z-order of the node three parents above the glow and raises it to 9999 so the
      // effect draws over neighbouring tiles; Finish restores the saved value, so Start must have
      // run first.
      ZOrder = Target.Parent.Parent.Parent.ZOrder;
      Target.Parent.Parent.Parent.ZOrder = 9999;
      
      return base.Start();
    }


    public override void Finish()
    {
      Target.Parent.Parent.Parent.ZOrder = ZOrder;
      _Glow.RemoveFromParent();
      
      base.Finish();
    }
  }
  
  public class GridLetterReveal : AAnimation
  {
    private GridLetterSprite GridLetterSprite { get; set; }
    private MultiAnimation Animations { get; set; }
    
    private ASprite _Flash { get; set; }
    
    protected IAnimation a;
    protected IAnimation b;
    protected IAnimation c;
    
    public GridLetterReveal(GridLetterSprite gridLetterSprite)
    {
      GridLetterSprite = gridLetterSprite;
      Sequence = false;
      _Flash = new ASprite(ThemeManager.Map("crossword/grid/tile/effect/reveal"), false);

      Target = _Flash;
      Actions.Add(new CCScaleBy(0.5f, 1.25f));
      Actions.Add(new CCFadeOut(0.5f));
      
      _Flash.Opacity = 50;
      _Flash.Visible = false;
    }
    
    public override void Run()
    {
      // Swaps the tile to its uncovered frame and the letter layer to the upper-case letter frame,
      // e.g. letter 'q' maps to crossword/letter/latex/Q.
      GridLetterSprite.Layers[0].SetSpriteFrame(ThemeManager.Map("crossword/grid/tile/uncovered"));
      GridLetterSprite.Layers[1].SetSpriteFrame(ThemeManager.Map("crossword/letter/latex/" + GridLetterSprite.Letter.ToString().ToUpper()));
      
      // The flash is attached and shown before base.Run so it has a parent when its actions begin.
      GridLetterSprite.Layers[0].AddChild(_Flash, 0);
      _Flash.Visible = true;
      
      base.Run();
    }

    /// <summary>
    /// Handler for the animation-finished notification; it detaches the flash, as Finish also does.
    /// </summary>
    public void onAnimationFinish(IAnimation animation, ASprite target)
    {
      _Flash.RemoveFromParent();
    }

    public override void Finish()
    {
      _Flash.RemoveFromParent();
      
      base.Finish();
    }
  }
  
  public class GridTouch : AAnimation
  {
    public GridTouch(ASprite target) : base(target)
    {
      // Grows the target to scale 1.5 over 3 seconds while a touch is held.
      Actions.Add(new CCScaleTo(3.0f, 1.5f));
    }

    public override void Finish()
    {
      // Only the second run reaches the base Finish: the grow run from touch begin completes
      // without finishing, while the shrink run from touch end does.
      if (Ran == 2) // If this is the second time it was ran
      {
        base.Finish();
      }
    }
    
    public void onSpriteTouchBegin(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      if (Target.Equals(sprite))
      {
        Start();
      }
    }

    public void onSpriteTouchEnd(ASprite sprite, CCTouch touch, CCEvent touchEvent)
    {
      if (Target.Equals(sprite))
      {
        // On release the grow action is replaced by a 3-second scale to 0.5 and the animation is
        // started again, which is the run Finish waits for.
        Actions[0].Reverse();
        Actions.Clear();
        Actions.Add(new CCScaleTo(3.0f, 0.5f));
        Start();
      }
    }
  }
  
  public class GridWordReveal : AAnimation
  {
    protected MultiAnimation GridLetterReveals;
    public bool TreasureWord { get; protected set; }

    public GridWordReveal(List<GridLetterSprite> sprites)
    {
      GridLetterReveals = new MultiAnimation();
      // TreasureWord is computed once from the sprites passed in and handed to GetLetterAnimation
      // for each letter.
      TreasureWord = IsTreasureWord(sprites);
      
      foreach (GridLetterSprite sprite in sprites)
      {
        GridLetterReveals.Add(GetLetterAnimation(sprite, TreasureWord), 1, 1);
      }
      
      // Subscribing to the group routes its completion to onAnimationFinish below, which ends this
      // animation.
      GridLetterReveals.Subscribe(this);
    }

    protected bool IsTreasureWord(List<GridLetterSprite> sprites)
    {
      // Stays true only if every letter carries the TREASURE state; an empty list yields true.
      bool ret = true;

      foreach (GridLetterSprite sprite in sprites)
      {
        ret = ret && sprite.Letter.IsState("TREASURE");
      }

      return ret;
    }
    
    /// <summary>
    /// The default per-letter effect is GridLetterMatch and the bonus flag is not used here; a
    /// subclass can override this to use it.
    /// </summary>
    protected virtual IAnimation GetLetterAnimation(GridLetterSprite sprite, bool bonus)
    {
      return new GridLetterMatch(sprite);
    }
    
    public override bool Start()
    {
      bool ret = true;

      // The non-short-circuit & makes sure the group is started even when base.Start returns
      // false; the result is true only if both return true.
      return ret & base.Start() & GridLetterReveals.Start();
    }

    public void onAnimationFinish(MultiAnimation gridLetterReveals)
    {
      if (gridLetterReveals.Equals(GridLetterReveals))
      {
        Finish();
      }
    }
    
    public override void Finish()
    {
      base.Finish();
    }
  }

  public class Hint : AAnimation
  {
    private int ZOrder;
    private ASprite _Hint;

    public Hint(ASprite target) : base(target)
    {
      // Call tiles and grid tiles use different hint frames; the overlay is placed at the target's
      // position under the same parent, then becomes the animated Target.
      if (target.Parent is CallLetterSprite)
      {
        _Hint = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("crossword/call/tile/hint")]);
      }
      else
      {
        _Hint = new ASprite(CCSpriteFrameCache.SharedSpriteFrameCache[ThemeManager.Map("crossword/hint")]);
      }

      _Hint.Position = target.Position;
      Target.Parent.AddChild(_Hint, 0);

      ZOrder = 0;
      Target = _Hint;

      // Ten pulses, each scaling by 1.3 then by 1/1.3, so the scale is back to 1.0 after every
      // pulse.
      Repeat = 10;
      Actions.Add(new CCScaleBy(0.3f, 1.3f));
      Actions.Add(new CCScaleBy(0.3f, 1.0f/1.3f));
    }

    public override bool Start()
    {
      HelperFunctions.BubbleAnimationToTop(Target);
      return base.Start();
    }

    public override void Finish()
    {
      HelperFunctions.resetZOrder(Target);
      _Hint.RemoveFromParent();
      base.Finish();
    }
  }
    
  public class CallLetterReveal : AAnimation
  {
    private int ZOrder;

    public CallLetterReveal(ASprite target) : base(target)
    {
      Sequence = false;

      ZOrder = 0;

      // Grows fivefold and fades out over 0.5 seconds; Finish then removes the target node itself,
      // so the revealed sprite does not outlive this animation.
      Actions.Add(new CCScaleBy(0.5f, 5.0f));
      Actions.Add(new CCFadeOut(0.5f));
    }

    public override bool Start()
    {
      HelperFunctions.BubbleAnimationToTop(Target);
      return base.Start();
    }

    public override void Finish()
    {
      HelperFunctions.resetZOrder(Target);
      Target.RemoveFromParent();
      base.Finish();
    }
  }

  public class CustomAnimation : AAnimation
  {
    public CustomAnimation(ASprite target) : base(target) { }

    public void onSpriteTouchEnded(ASprite target, CCTouch touch, CCEventTouch touchEvent)
    {
      if (target.Equals(Target))
      {
        base.Start();
      }
    }

    public override void Run()
    {

      // Wobble sequence: rotate -11°, +22°, scale by 1.1 and back, then -11° again, ending at the
      // starting angle (-11+22-11 = 0) and scale after about 4 seconds (1+1+0.5+0.5+1).
      CCFiniteTimeAction[] acts = new CCFiniteTimeAction[7];

      CCFiniteTimeAction ltrotate = new CCRotateBy(1, -11);
      CCFiniteTimeAction rtrotate = new CCRotateBy(1, 22);

      CCFiniteTimeAction scaleup = new CCScaleBy(0.5f, 1.1f);
      CCFiniteTimeAction scaledown = new CCScaleBy(0.5f, ((float)(1.0f/1.1f)));
      
      acts[0] = ltrotate;
      acts[1] = rtrotate;
      acts[2] = scaleup;
      acts[3] = scaledown;
      acts[4] = ltrotate;


      CCFiniteTimeAction[] seq = new CCFiniteTimeAction[7];

      seq[0] = new CCRepeat(
              new CCSequence(acts[0],acts[1], acts[2], acts[3], acts[4]),
              1);
      // Finish is queued as the last step so it is called only after the whole wobble has played.
      seq[1] = new CCCallFunc(Finish);
      
      
      CCSequence seq1 = new CCSequence( seq[0], seq[1]);
      Target.AddAction(seq1);
      
    }
    void completed()
    {
    }

    
  }
 
  public class NegativeFeedback : AAnimation
  {
    public NegativeFeedback(ASprite target) : base(target)
    {
      // Flashes red for 0.3 seconds, then tints back to white over another 0.3.
      Actions.Add(new CCTintTo(0.3f, 255, 0, 0));
      Actions.Add(new CCTintTo(0.3f, 255, 255, 255));
    }

    public override void Finish()
    {
      base.Finish();
    }
  }
  
  public class Shake : AAnimation
  {
    public Shake(ASprite target) : base(target)
    {
      // Rocks -10° then +10°, five times, so the target ends at its original rotation after 5
      // seconds.
      Actions.Add(new CCRotateBy(0.5f, -10.0f));
      Actions.Add(new CCRotateBy(0.5f, 10.0f));

      Repeat = 5;
      Forever = false;
    }
  }
}
