// Stand-in of Android's Bundle: the saved state passed to OnCreate; nothing reads it.
namespace Android.OS
{
    public sealed class Bundle
    {
    }
}
