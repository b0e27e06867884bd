// Stand-in of the CocosSharp engine: touches, touch events and the one-by-one touch listener.
using System;

namespace CocosSharp
{
    public class CCTouch
    {
        internal CCTouch(CCPoint location)
        {
            Location = location;
        }

        // In scene (design-resolution) coordinates, as BoundingBoxTransformedToWorld.
        public CCPoint Location { get; internal set; }
    }

    public class CCEvent
    {
    }

    public class CCEventTouch : CCEvent
    {
    }

    public class CCEventListener
    {
        public bool IsEnabled { get; set; } = true;
        internal bool IsPaused;
        internal bool IsRemoved;
        internal bool IsActive => IsEnabled && !IsPaused && !IsRemoved;
    }

    public class CCEventListenerTouchOneByOne : CCEventListener
    {
        public Func<CCTouch, CCEvent, bool> OnTouchBegan { get; set; }
        public Action<CCTouch, CCEvent> OnTouchMoved { get; set; }
        public Action<CCTouch, CCEvent> OnTouchEnded { get; set; }
        public Action<CCTouch, CCEvent> OnTouchCancelled { get; set; }
    }
}
