/*
 * Base for renderers that own a CocosSharp node: subclasses must implement Draw and may override
 * the touch hooks, which do nothing by default.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers
{
    public abstract class ARenderer
    {
        public CCNode Node { get; set; }
        public abstract void Draw();
        public virtual void TouchBegin(ASprite sender){}
        public virtual void TouchMove(ASprite sender, CCTouch touch){}
        public virtual void TouchEnd(ASprite sender){}
        public virtual void TouchCancel(ASprite sender){}
    }
}
