// Stand-in of Android's WebView and its WebSettings: the settings are kept, no page is loaded.
using Android.Content;

namespace Android.Webkit
{
    public class WebView : Android.Views.View
    {
        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
    }

    public class WebSettings
    {
        bool _supportZoom = true;

        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool AllowFileAccess { get; set; }

        public void SetSupportZoom(bool support) => _supportZoom = support;

        public bool SupportZoom() => _supportZoom;
    }
}
