/*
 * ExWebView subtype with no added members, which gives WebViewCustomRenderer its own type to be
 * exported for.
 */
using SOLRANEX.Forms.Controls;

namespace SOLRANEX.App.Shared.Views
{
    public class WebViewCustom : ExWebView {

        public WebViewCustom() : base ()
        {

        }

    }
}
