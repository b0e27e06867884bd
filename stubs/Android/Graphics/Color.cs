// Stand-in of Android's Color (Android.Graphics): an ARGB value.
namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color LightGray => new Color(0xCC, 0xCC, 0xCC, 0xFF);
    }
}
