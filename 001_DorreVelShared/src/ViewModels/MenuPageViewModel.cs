/*
 * Drives the menu page's logout and navigation buttons. Both commands use IsBusy as their
 * CanExecute guard, so each handler refreshes both with ChangeCanExecute when it starts and when
 * it finishes. Navigation takes either a key/value pair, which opens a RemoteContentPage, or one
 * of a few fixed strings.
 */
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.User;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.ViewModels;
using DorreVel.Shared.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;

namespace DorreVel.Shared.ViewModels
{
    internal class MenuPageViewModel : AuthenticatedViewModel
    {
        #region Declare

        private Command _LogoutCommand;
        private Command _NavigationCommand;

        #endregion Declare

        #region Public Constructors

        public MenuPageViewModel()
        {

        }

        #endregion Public Constructors

        #region Public Access Components

        public Command LogoutCommand => _LogoutCommand ?? (_LogoutCommand = new Command((async obj => await ExecuteLogoutCommand(obj)), (obj => (!IsBusy))));

        public Command NavigationCommand => _NavigationCommand ?? (_NavigationCommand = new Command((async obj => await ExecuteNavigationCommand(obj)), (obj => (!IsBusy))));

        #endregion Public Access Components

        #region Private Methods

        private async Task ExecuteLogoutCommand(object obj)
        {
            // An expired app session skips logout entirely, before any busy state is set.
            if (App.Instance.IsExpired) return;
            IsBusy = true;
            IsLoading = true;
            NavigationCommand.ChangeCanExecute();
            LogoutCommand.ChangeCanExecute();
            var _UserService = Resolver.Resolve<IUserService>();

            // The keep-alive timer is cleared before unauthenticating, and the menu page is popped
            // after a half-second pause; if no user service resolves, these steps are skipped but
            // the logout alert below still shows.
            if (_UserService != null)
            {
                App.ClearKeepAliveTimer();
                await _UserService.UnAuthenticate(true);
                await Task.Delay(500);
                await Navigation.PopAsync(true);
            }

            IsBusy = false;
            IsLoading = false;
            LogoutCommand.ChangeCanExecute();
            NavigationCommand.ChangeCanExecute();

            SOLRANEXApplication.TrackEvent("Logout", new Dictionary<string, string>() { { "Page", "MenuPage" } });
            await Application.Current.MainPage.DisplayAlert("Logout", "You have been logged out.", "Ok");
        }

        private async Task ExecuteNavigationCommand(object obj)
        {
            if (obj == null) return;
            IsBusy = true;
            LogoutCommand.ChangeCanExecute(); 
            NavigationCommand.ChangeCanExecute();

            if (obj is KeyValuePair<string, string>)
            {
                // The pair's Key and Value both go to RemoteContentPage, and the Key alone is
                // tracked as the page name.
                var content = (KeyValuePair<string, string>)obj;
                var _Page = new RemoteContentPage(content.Key, content.Value, true);
                TrackContentPage(content.Key);

                await Navigation.PushAsync(_Page);
            }
            else if (obj is string)
            {
                // Strings other than the three cases fall through with no action; AccountHistory
                // does nothing while App.Instance.IsExpired is set.
                switch (obj as string)
                {
                    case "AccountHistory":
                        if (App.Instance.IsExpired) break;
                        SOLRANEXApplication.TrackEvent("ACCOUNT_HISTORY");
                        SOLRANEXApplication.PageView("Account History");
                        await Navigation.PushAsync(new AccountHistoryPage());
                        break;
                    case "Back":
                        await Navigation.PopAsync(true);
                        break;
                    case "Feedback":
                        SOLRANEXApplication.PageView("Feedback");
                        await Navigation.PushAsync(new FeedbackPage());
                        break;
                }
            }

            // Keeps both commands disabled for half a second after navigation before re-enabling
            // them.
            await Task.Delay(500);
            IsBusy = false;
            LogoutCommand.ChangeCanExecute();
            NavigationCommand.ChangeCanExecute();
        }

        private void TrackContentPage(string pageName)
        {
            SOLRANEXApplication.TrackEvent("ContentPage", new Dictionary<string, string>() { { "Page", "MenuPage" }, { "Pagename", pageName } });
        }

        #endregion Private Methods
    }
}
