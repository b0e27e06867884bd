/*
 * Android renderer that draws a square-cornered 3-pixel border around an EntryWithBorder. The
 * border uses the element's BorderErrorColor while IsBorderErrorVisible is true and light gray
 * otherwise. It is built once a new element is attached to an existing native control, and rebuilt
 * only when IsBorderErrorVisible changes; other property changes leave it alone.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using SOLRANEX.App.Shared.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(EntryWithBorder), typeof(SOLRANEX.App.Droid.Renderers.EntryWithBorderRenderer))]


namespace SOLRANEX.App.Droid.Renderers
{
    public class EntryWithBorderRenderer : EntryRenderer
    {
        public EntryWithBorderRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is null before the native view exists, and NewElement is null when the
            // renderer is being detached; neither case has anything to style.
            if (Control == null || e.NewElement == null)
            {
                return;
            }

            UpdateBorders();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null)
            {
                return;
            }

            if (e.PropertyName == EntryWithBorder.IsBorderErrorVisibleProperty.PropertyName)
            {
                UpdateBorders();
            }
        }

        /// <summary>
        /// Each call makes a new GradientDrawable that replaces the control's whole background. The
        /// cast to EntryWithBorder holds because the ExportRenderer attribute maps this renderer
        /// only to that type.
        /// </summary>
        void UpdateBorders()
        {
            var drawable = new GradientDrawable();
            drawable.SetShape(ShapeType.Rectangle);
            drawable.SetCornerRadius(0);
         
            if (((EntryWithBorder)Element).IsBorderErrorVisible)
            {
                drawable.SetStroke(3, ((EntryWithBorder)Element).BorderErrorColor.ToAndroid());
            }
            else
            {
                drawable.SetStroke(3, Android.Graphics.Color.LightGray);
                Control.SetBackground(drawable) ;
            }
            Control.SetBackground(drawable);
        }
    }
}
