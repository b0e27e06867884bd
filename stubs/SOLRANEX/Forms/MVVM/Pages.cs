// Replaces the maker's framework (SOLRANEX.Forms): the page bases. ExPage tells its view model when
// it appears; ExNavigationPage tells navigation-aware view models when a push or pop shows or
// hides their page.
using System.Linq;
using SOLRANEX.Forms.MVVM.ViewModels;
using Xamarin.Forms;

namespace SOLRANEX.Forms.MVVM.Pages
{
	public class ExPage : ContentPage
	{
		protected override void OnAppearing()
		{
			base.OnAppearing();
			(BindingContext as ViewModel)?.OnViewAppearing();
		}
	}

	public class DropdownPage : ExPage
	{
	}

	public class ExNavigationPage : NavigationPage
	{
		public ExNavigationPage(Page root) : base(root)
		{
			Pushed += (sender, e) =>
			{
				var stack = Navigation.NavigationStack;
				var previous = stack.Count > 1 ? stack[stack.Count - 2] : null;
				Navigated(previous, e.Page);
			};
			Popped += (sender, e) => Navigated(e.Page, CurrentPage);
			PoppedToRoot += (sender, e) =>
			{
				var popped = (e as PoppedToRootEventArgs)?.PoppedPages.LastOrDefault();
				Navigated(popped, CurrentPage);
			};
		}

		private static void Navigated(Page from, Page to)
		{
			(from?.BindingContext as INavigationAware)?.OnNavigatingFrom(to);
			(to?.BindingContext as INavigationAware)?.OnNavigatingTo(from);
		}
	}
}
