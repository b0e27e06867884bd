/*
 * Android renderer for WebViewCustom. On every element property change, once the native WebView
 * exists, it turns on pinch zoom with no on-screen zoom buttons and allows file access. It also
 * subscribes to the "zoom" message, so any sender can switch zoom support on or off with a bool.
 */
using System;
using SOLRANEX.Forms;
using SOLRANEX.Forms.Android.Controls;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.MVVM.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidWebKit = Android.Webkit;

[assembly: ExportRenderer(typeof(SOLRANEX.App.Shared.Views.WebViewCustom), typeof(SOLRANEX.App.Droid.Renderers.WebViewCustomRenderer))]

namespace SOLRANEX.App.Droid.Renderers
{
	class WebViewCustomRenderer : ExWebViewRenderer
	{
		public WebViewCustomRenderer(Android.Content.Context context): base(context)
		{

		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (Control != null)
			{
				Control.Settings.BuiltInZoomControls = true;
				Control.Settings.DisplayZoomControls = false;
				Control.Settings.SetSupportZoom(true);
				Control.Settings.AllowFileAccess = true;

				// One subscription at a time, however often this runs.
				MessagingCenter.Unsubscribe<object, bool>(this, "zoom");
				// The handler reads Control when the message arrives, not when it subscribes, so
				// it acts on whatever native view the renderer holds at that moment.
				MessagingCenter.Subscribe<object, bool>(this, "zoom", (sender1, arg) =>
				{
					Control.Settings.SetSupportZoom(arg);
				});
			}

			// The settings are applied before the base handler runs.
			base.OnElementPropertyChanged(sender, e);
		}
	}
}
