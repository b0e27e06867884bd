// Missing pieces of the app: the touch events of ASprite and ButtonSprite.
using CocosSharp;

namespace DorreVel.Shared.Renderers.Sprites
{
    public delegate void ASpriteEventHandler(ASprite sender);
    public delegate void ASpriteMoveEventHandler(ASprite sender, CCTouch touch);
    public delegate void TouchEventHandler(ButtonSprite sender);
    public delegate void TouchMovedEventHandler(ButtonSprite sender, CCTouch touch);
}
