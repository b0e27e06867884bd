// Stand-in of Android's Application: only its static Context, the one application context of the process.
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }
}
