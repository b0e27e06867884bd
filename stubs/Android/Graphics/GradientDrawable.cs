// Stand-in of Android's Drawable and GradientDrawable (Android.Graphics.Drawables): the shape,
// corner radius and stroke are kept for whoever looks, nothing is drawn.
namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1
    }
}
