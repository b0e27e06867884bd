// Replaces the maker's framework (SOLRANEX.Forms.Android): the Android renderer base for ExWebView,
// the host stand-in's WebViewRenderer with nothing added.
using Xamarin.Forms.Platform.Android;

namespace SOLRANEX.Forms.Android.Controls
{
	public class ExWebViewRenderer : WebViewRenderer
	{
		public ExWebViewRenderer(global::Android.Content.Context context) : base(context)
		{
		}
	}
}
