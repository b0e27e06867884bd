// Stand-in of Android's Build.VERSION: the device's API level.
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        R = 30
    }
}
