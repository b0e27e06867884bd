/*
 * A concrete AAnimation with no added behaviour, so callers can fill Actions and play them on a
 * node or sprite.
 */
using CocosSharp;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers.Animations
{
    public class CustomAnimation : AAnimation
    {
        public CustomAnimation() : base() { }

        public CustomAnimation(CCNode target) : base(target) { }

        public CustomAnimation(ASprite target) : base(target) { }
    }
}
