// Stand-in of Android's Window and View (Android.Views): the window's flags and the decor view's
// system UI visibility are kept, nothing is drawn.
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }

        public View DecorView { get; } = new View(null);

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public class View
    {
        public View(Context context) => Context = context;

        public Context Context { get; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public Drawable Background { get; private set; }

        public void SetBackground(Drawable background) => Background = background;
    }

    [System.Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400
    }

    [System.Flags]
    public enum StatusBarVisibility
    {
        Visible = 0
    }

    [System.Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        Fullscreen = 4
    }
}
