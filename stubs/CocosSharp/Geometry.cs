// Stand-in of the CocosSharp engine: points, sizes, rectangles, colours and the other small value types.
using System;

namespace CocosSharp
{
    public struct CCPoint
    {
        public static readonly CCPoint AnchorMiddle = new CCPoint(0.5f, 0.5f);
        public static readonly CCPoint AnchorMiddleLeft = new CCPoint(0, 0.5f);
        public static readonly CCPoint AnchorLowerLeft = new CCPoint(0, 0);

        public float X;
        public float Y;

        public CCPoint(float x, float y) { X = x; Y = y; }
        public CCPoint(CCPoint p) { X = p.X; Y = p.Y; }

        public static CCPoint operator +(CCPoint a, CCPoint b) => new CCPoint(a.X + b.X, a.Y + b.Y);
        public static CCPoint operator -(CCPoint a, CCPoint b) => new CCPoint(a.X - b.X, a.Y - b.Y);

        public override string ToString() => "CCPoint : (x=" + X + ", y=" + Y + ")";
    }

    public struct CCSize
    {
        public float Width;
        public float Height;

        public CCSize(float width, float height) { Width = width; Height = height; }

        public static CCSize operator *(CCSize s, float f) => new CCSize(s.Width * f, s.Height * f);

        public override string ToString() => "CCSize : (width=" + Width + ", height=" + Height + ")";
    }

    public struct CCSizeI
    {
        public int Width;
        public int Height;

        public CCSizeI(int width, int height) { Width = width; Height = height; }
    }

    public struct CCRect
    {
        public CCPoint Origin;
        public CCSize Size;

        public CCRect(float x, float y, float width, float height)
        {
            Origin = new CCPoint(x, y);
            Size = new CCSize(width, height);
        }

        public float MinX => Origin.X;
        public float MinY => Origin.Y;
        public float MaxX => Origin.X + Size.Width;
        public float MaxY => Origin.Y + Size.Height;
        public CCPoint LowerLeft => new CCPoint(MinX, MinY);
        public CCPoint UpperRight => new CCPoint(MaxX, MaxY);

        public bool ContainsPoint(CCPoint p) => p.X >= MinX && p.X <= MaxX && p.Y >= MinY && p.Y <= MaxY;

        public override string ToString() => "CCRect : (x=" + MinX + ", y=" + MinY + ", width=" + Size.Width + ", height=" + Size.Height + ")";
    }

    public struct CCColor3B
    {
        public static readonly CCColor3B White = new CCColor3B(255, 255, 255);
        public static readonly CCColor3B DarkGray = new CCColor3B(169, 169, 169);

        public byte R;
        public byte G;
        public byte B;

        public CCColor3B(byte r, byte g, byte b) { R = r; G = g; B = b; }

        public override string ToString() => "CCColor3B : (r=" + R + ", g=" + G + ", b=" + B + ")";
    }

    public struct CCColor4B
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public CCColor4B(byte r, byte g, byte b, byte a = 255) { R = r; G = g; B = b; A = a; }
    }

    public struct CCBlendFunc
    {
        public static readonly CCBlendFunc NonPremultiplied = new CCBlendFunc(0x0302, 0x0303);

        public int Source;
        public int Destination;

        public CCBlendFunc(int source, int destination) { Source = source; Destination = destination; }
    }

    public enum CCTextAlignment
    {
        Left,
        Center,
        Right
    }

    public struct CCGridSize
    {
        public int X;
        public int Y;

        public CCGridSize(int x, int y) { X = x; Y = y; }
    }

    // A 2D affine transform: x' = A*x + C*y + Tx, y' = B*x + D*y + Ty.
    internal struct CCAffine
    {
        public float A, B, C, D, Tx, Ty;

        public CCPoint Apply(CCPoint p) => new CCPoint(A * p.X + C * p.Y + Tx, B * p.X + D * p.Y + Ty);

        // this applied after inner
        public CCAffine Concat(CCAffine inner) => new CCAffine
        {
            A = A * inner.A + C * inner.B,
            B = B * inner.A + D * inner.B,
            C = A * inner.C + C * inner.D,
            D = B * inner.C + D * inner.D,
            Tx = A * inner.Tx + C * inner.Ty + Tx,
            Ty = B * inner.Tx + D * inner.Ty + Ty
        };

        public CCRect Apply(CCRect r)
        {
            CCPoint p1 = Apply(new CCPoint(r.MinX, r.MinY)), p2 = Apply(new CCPoint(r.MaxX, r.MinY));
            CCPoint p3 = Apply(new CCPoint(r.MinX, r.MaxY)), p4 = Apply(new CCPoint(r.MaxX, r.MaxY));
            float minX = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
            float maxX = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
            float minY = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
            float maxY = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));
            return new CCRect(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
