/*
 * Builds an account history screen whose content is stacked vertically in a StackLayout and bound
 * to a new AccountHistoryViewModel. From top to bottom it shows a top bar, an optional notice, a
 * header, the history list, a coupon link row and a disclaimer. The list gets its items, template,
 * empty content and loading state from the view model. The top bar's button pops this page off the
 * navigation stack.
 */
using System;
using SOLRANEX.App.Shared.Views;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.MVVM.Pages;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;
using DorreVel.Shared.Views.CellTemplates;
using Xamarin.Forms;

namespace DorreVel.Shared.Pages
{
	class AccountHistoryPage : ExPage
	{
		private StackLayout _Layout;
		private TopBar _TopBar;
		private ExListView _History;
		private Label _Disclaimer;

		public AccountHistoryPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = AppConfig.MenuBackgroundColor;
			BindingContext = new AccountHistoryViewModel();

			// The back button does not go through the view model; it pops this page off the
			// navigation stack.
			_TopBar = new TopBar
			{
				Alignment = TextAlignment.Start,
				BtnText = AppConfig.BackButtonText,
				Command = new Command(async () => await Navigation.PopAsync()),
				Title = "Account\nHistory",
				MinimumHeightRequest = 55
			};

			_Layout = new StackLayout
			{
				Padding = new Thickness(10),
				Spacing = 25,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			// RetainElement keeps a cell for each item rather than recycling cells as the list
			// scrolls.
			_History = new ExListView(ListViewCachingStrategy.RetainElement)
			{
				BindingContext = BindingContext,
				BackgroundColor = Color.White,
				LoadingIndicatorColor = AppConfig.ColorPurple
			};

			_History.SetBinding<AccountHistoryViewModel>(ListView.ItemsSourceProperty, vm => vm.History);
			_History.SetBinding<AccountHistoryViewModel>(ListView.ItemTemplateProperty, vm => vm.ItemTemplate);
			_History.SetBinding<AccountHistoryViewModel>(ExListView.EmptyContentProperty, vm => vm.EmptyContent);
			_History.SetBinding<AccountHistoryViewModel>(ExListView.IsLoadingProperty, vm => vm.IsLoading);

			var disclaimerFormat = new FormattedString();
			disclaimerFormat.Spans.Add(new Span { Text = "* Only one year of data is available in Account History.\n", FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });

			_Disclaimer = new Xamarin.Forms.Label
			{
				FormattedText = disclaimerFormat,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black
			};

			var couponLink = new HyperlinkText
			{
				CommandParameter = "history",
				HorizontalOptions = LayoutOptions.Center,
				Text = "View Coupons",
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			// Binds by string path to a property named Command on the inherited binding context,
			// which is called with the parameter "history" when the link is tapped.
			couponLink.SetBinding(HyperlinkText.CommandProperty, "Command");

			var couponInstrSpan = new ExLabel
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				Text = "on mobile web to redeem.",
				TextColor = Color.Black,
			};

			var couponsLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				Children = { couponLink, couponInstrSpan },
				Margin = new Thickness(0, 0, 0, -10)
			};

			var game1Header = new HistoryHeaderTemplate();

			var historyNoticeLbl = new Label
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				HorizontalTextAlignment = TextAlignment.Center,
				Style = AppConfig.TextBoldStyle
			};
			// Both the text and the visibility of the notice come from the view model, so the
			// label can be hidden even when text is present.
			historyNoticeLbl.SetBinding(Label.TextProperty, "HistoryNotice");
			historyNoticeLbl.SetBinding(Label.IsVisibleProperty, "IsVisibleHistoryNotice");

			var historyNoticeLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Children = { historyNoticeLbl }
			};

			// The order of the Add calls is the top-to-bottom order on screen.
			_Layout.Children.Add(_TopBar);
			_Layout.Children.Add(historyNoticeLayout);
			_Layout.Children.Add(game1Header);
			_Layout.Children.Add(_History);
			_Layout.Children.Add(couponsLayout);
			_Layout.Children.Add(_Disclaimer);

			Content = _Layout;
		}
	}
}
