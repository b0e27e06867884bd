/*
 * Builds the side menu entirely in code: a top bar and a two-column grid of eight image buttons in
 * a scrolling stack, wrapped in a LoadingView. Every control binds by property name to the
 * MenuPageViewModel set as binding context, so commands and loading state live there and the page
 * holds only layout.
 */
using System.Collections.Generic;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.MVVM.Pages;
using Xamarin.Forms;

namespace DorreVel.Shared.Pages
{
    /// <summary>
    /// Side menu opened by the home page's MENU: content pages, account history, feedback and log
    /// out, each a MenuButton bound to MenuPageViewModel's commands.
    /// </summary>
    public class MenuPage : ExPage
    {
        private TopBar _TopBar;
        private Grid _Buttons;

        public MenuPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = AppConfig.MenuBackgroundColor;
            // The context must be set before the SetBinding calls below resolve. Each MenuPage
            // gets its own view model instance.
            BindingContext = new MenuPageViewModel();

            _TopBar = new TopBar
            {
                Alignment = TextAlignment.Start,
                Title = "Menu",
                BtnText = AppConfig.BackButtonText,
                CommandParameter = "Back"
            };
            // The back button reuses NavigationCommand, and the view model tells it apart by the
            // "Back" parameter.
            _TopBar.SetBinding(TopBar.CommandProperty, nameof(MenuPageViewModel.NavigationCommand));

            _Buttons = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() },
                RowSpacing = AppConfig.DefaultSpacing,
                ColumnSpacing = AppConfig.DefaultSpacing
            };
            // The five content pages pass a title and remote URL pair, Account History and
            // Feedback pass a plain string, so NavigationCommand must handle both parameter types.
            AddButton(0, "How To Play", AppConfig.HOW_TO_PLAY_FILENAME, new KeyValuePair<string, string>("How To Play", AppConfig.RemotePageHowToPlayURL));
            AddButton(1, "Prize Table", AppConfig.PRIZE_TABLE_FILENAME, new KeyValuePair<string, string>("Prize Table", AppConfig.RemotePagePrizeTableURL));
            AddButton(2, "FAQ", AppConfig.FAQ_FILENAME, new KeyValuePair<string, string>("FAQ", AppConfig.RemotePageFaqURL));
            AddButton(3, "Rules", AppConfig.RULES_FILENAME, new KeyValuePair<string, string>("Rules", AppConfig.RemotePageRulesURL));
            AddButton(4, "Terms & Conditions", AppConfig.TERMS_CONDITIONS_FILENAME, new KeyValuePair<string, string>("Terms & Conditions", AppConfig.RemotePageTermsConditionsURL));
            AddButton(5, "Account History", AppConfig.ACCOUNT_HISTORY_FILENAME, "AccountHistory");
            AddButton(6, "Feedback", AppConfig.FEEDBACK_FILENAME, "Feedback");
            // Logout binds LogoutCommand instead, with a null parameter.
            AddButton(7, "Logout", AppConfig.LOGOUT_FILENAME, null, nameof(MenuPageViewModel.LogoutCommand));

            var loadingView = new LoadingView(new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = AppConfig.DefaultPadding,
                    Children = { _TopBar, _Buttons }
                }
            })
            {
                Style = AppConfig.LoadingViewStyle
            };
            // The whole scrolling menu sits under the loading overlay while IsLoading is true.
            loadingView.SetBinding(LoadingView.IsLoadingProperty, nameof(MenuPageViewModel.IsLoading));
            Content = loadingView;
        }

        /// <summary>
        /// Buttons fill the grid two to a row, in the order of index.
        /// </summary>
        private void AddButton(int index, string text, string image, object parameter, string command = nameof(MenuPageViewModel.NavigationCommand))
        {
            var button = new MenuButton
            {
                Text = text,
                Source = image,
                CommandParameter = parameter,
                HeightRequest = 120
            };
            button.SetBinding(MenuButton.CommandProperty, command);
            // For example, index 5 goes to column 5 % 2 = 1 and row 5 / 2 = 2, so the eight
            // buttons fill four rows.
            _Buttons.Children.Add(button, index % 2, index / 2);
        }
    }
}
