// Replaces the maker's framework (SOLRANEX.Forms): a web view that reports finished navigations to
// NavigatedCommand and messages from the page's script to RecievedCommand.
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using SOLRANEX.Forms.Data.Web;
using Xamarin.Forms;

namespace SOLRANEX.Forms.Controls
{
	public class ExWebView : WebView
	{
		public static readonly BindableProperty EvalRequesterProperty = BindableProperty.Create(nameof(EvalRequester), typeof(EvalRequester), typeof(ExWebView));
		public static readonly BindableProperty NavigatedCommandProperty = BindableProperty.Create(nameof(NavigatedCommand), typeof(ICommand), typeof(ExWebView));
		public static readonly BindableProperty RecievedCommandProperty = BindableProperty.Create(nameof(RecievedCommand), typeof(ICommand), typeof(ExWebView));

		public ExWebView()
		{
			Navigated += (sender, e) => NavigatedCommand?.Execute(new Data.Web.WebNavigatedEventArgs { Result = e.Result });
		}

		public EvalRequester EvalRequester
		{
			get => (EvalRequester)GetValue(EvalRequesterProperty);
			set => SetValue(EvalRequesterProperty, value);
		}

		public ICommand NavigatedCommand
		{
			get => (ICommand)GetValue(NavigatedCommandProperty);
			set => SetValue(NavigatedCommandProperty, value);
		}

		public ICommand RecievedCommand
		{
			get => (ICommand)GetValue(RecievedCommandProperty);
			set => SetValue(RecievedCommandProperty, value);
		}

		/// <summary>
		/// What the page's script posting a message does, e.g. {"name":"page","info":"faq"}.
		/// </summary>
		public void SendRecieved(JObject data)
		{
			RecievedCommand?.Execute(new JavascriptResponse { Data = data });
		}
	}
}

namespace SOLRANEX.Forms.Data.Web
{
	public class WebNavigatedEventArgs : System.EventArgs
	{
		public WebNavigationResult Result { get; set; }
	}

	/// <summary>
	/// A message from the page's script.
	/// </summary>
	public class JavascriptResponse
	{
		public JObject Data { get; set; }
	}

	/// <summary>
	/// The view model's handle for script requests to its web view.
	/// </summary>
	public class EvalRequester
	{
	}
}

namespace SOLRANEX.Forms.Services.Layout
{
	public interface ILayoutService
	{
	}

	public class LayoutService : SOLRANEX.Core.Services.AService, ILayoutService
	{
		public override System.Type IService => typeof(ILayoutService);
	}
}
