// Missing piece of the app: what AAnimation and MultiAnimation have in common.
using System;

namespace DorreVel.Shared.Renderers.Animations
{
    public interface IAnimation
    {
        bool Start();
        void Finish();
        bool IsRunning();
        bool HasRan();
        IDisposable Subscribe(object observer);
    }
}
