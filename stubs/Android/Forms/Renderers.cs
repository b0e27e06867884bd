// Stand-in of Xamarin.Forms' Android renderer bases: a renderer is given its element with
// SetElement (as the platform does when it shows one), creates its native control, and hears the
// element's property changes; ToAndroid converts a Forms colour.
using System;
using System.ComponentModel;
using global::Android.Content;
using global::Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.View where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = element;
            if (element != null)
            {
                element.IsPlatformEnabled = true;
                element.PropertyChanged += OnElementPropertyChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// Only stored in this stub, whereas Xamarin.Forms also adds the control to the renderer as
        /// its child view.
        /// </summary>
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            if (Control == null && e.NewElement != null)
            {
                // None of the Entry's text, colours or keyboard settings reach this EditText in
                // this stub, whereas the Xamarin.Forms renderer applies them to its native
                // control.
                SetNativeControl(new EditText(Context));
            }
            base.OnElementChanged(e);
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null && e.NewElement != null)
            {
                SetNativeControl(new global::Android.Webkit.WebView(Context));
            }
            base.OnElementChanged(e);
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) =>
            new global::Android.Graphics.Color((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255));
    }
}
