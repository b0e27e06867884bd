// Stand-in of the CocosSharp engine: the Xamarin.Forms view that hosts a game view. Once it gets a parent it makes its
// CCGameView and raises ViewCreated with that view as sender, as the platform renderer would.
using System;
using Xamarin.Forms;

namespace CocosSharp.Forms
{
    public class CocosSharpView : View
    {
        public enum ViewResolutionPolicy
        {
            ExactFit
        }

        public static readonly BindableProperty ViewCreatedProperty =
            BindableProperty.Create(nameof(ViewCreated), typeof(EventHandler<EventArgs>), typeof(CocosSharpView), null);

        public static readonly BindableProperty DesignResolutionProperty =
            BindableProperty.Create(nameof(DesignResolution), typeof(Size), typeof(CocosSharpView), Size.Zero);

        public EventHandler<EventArgs> ViewCreated
        {
            get => (EventHandler<EventArgs>)GetValue(ViewCreatedProperty);
            set => SetValue(ViewCreatedProperty, value);
        }

        public Size DesignResolution
        {
            get => (Size)GetValue(DesignResolutionProperty);
            set => SetValue(DesignResolutionProperty, value);
        }

        public ViewResolutionPolicy ResolutionPolicy { get; set; }

        // The game view, set just before ViewCreated is raised (for the host and tests).
        public CCGameView GameView { get; private set; }

        bool attached;

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null || attached)
                return;
            attached = true;
            // Posted, so that the page's constructor and bindings finish first.
            Device.BeginInvokeOnMainThread(() =>
            {
                GameView = new CCGameView
                {
                    DesignResolution = new CCSizeI((int)DesignResolution.Width, (int)DesignResolution.Height)
                };
                ViewCreated?.Invoke(GameView, EventArgs.Empty);
            });
        }
    }
}
