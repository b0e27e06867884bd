/*
 * Signs a user in and sends them to the code-entry page, or shows why sign-in failed. Login
 * authenticates through IUserService, reads CurrentUser and checks its fields. On success it pops
 * this page and pushes EnterCodesPage. On a failed result it builds an alert from the first server
 * message, pulling anchor text and href out with regular expressions so the alert can offer a
 * button that opens the link. IsBusy gates the Back, Login and Forgot commands, and
 * ChangeCanExecute is called before and after awaited work so bound buttons refresh. The sign-up
 * and forgot actions record an event and open an external page.
 */
using System;
using SOLRANEX.Forms.MVVM.ViewModels;
using Xamarin.Forms;
using SOLRANEX.Core.Services.User;
using SOLRANEX.Forms;
using Resolver = SOLRANEX.Core.IOC.Resolver;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRANEX.Core.Services.Api;
using System.Text.RegularExpressions;
using SOLRANEX.Core.Services;
using DorreVel.Shared.Pages;
using SOLRANEX.Core.Services.Game;
using DorreVel.Shared.Services.Mobile;
using System.Net.Mail;
using Xamarin.Essentials;
using SOLRANEX.Core.Services.Application;

namespace DorreVel.Shared.ViewModels
{
    public class LoginViewModel : ViewModel
    {
        private Command _LoginCommand;
        private string _Password;
        private Command _BackCommand;
        private Command _ForgotCommand;
        private string _Username;
        /// <summary>
        /// Set only after a successful authentication and read by ValidateUser.
        /// </summary>
        private User User;
        private Command _SignUpCommand;
        /// <summary>
        /// Starts true so the password field is masked by default.
        /// </summary>
        private bool _HidePassword = true;




        public Command ForgotCommand => _ForgotCommand ?? (_ForgotCommand = new Command((async () => await ExecuteForgotCommand()), (() => !IsBusy)));
        public Command LoginCommand => _LoginCommand ?? (_LoginCommand = new Command((async () => await ExecuteLoginCommand()), (() => !IsBusy)));
        public string Password
        {
            get => _Password;
            set => SetProperty(ref _Password, value);
        }
        public bool HidePassword
        {
            get => _HidePassword;
            set => SetProperty(ref _HidePassword, value);
        }
        public Command BackCommand => _BackCommand ?? (_BackCommand = new Command((async () => await ExecuteBackCommand()), (() => !IsBusy)));
        public string Username
        {
            get => _Username;
            set => SetProperty(ref _Username, value);
        }
        /// <summary>
        /// No CanExecute predicate, so sign-up stays available while busy.
        /// </summary>
        public Command SignUpCommand => _SignUpCommand ?? (_SignUpCommand = new Command((obj) => _ExecuteSignUpCommand(obj)));

        /// <summary>
        /// TryOpenAsync is not awaited, so the method returns at once and the launch outcome is
        /// ignored.
        /// </summary>
        private void _ExecuteSignUpCommand(object obj)
        {
            SOLRANEXApplication.TrackEvent("SIGN_UP");
            Xamarin.Essentials.Launcher.TryOpenAsync("https://www.playportal.example/?NeoDL=Registration");
        }



        /// <summary>
        /// Marks the page busy and refreshes both commands before popping, so a second tap during
        /// the pop finds them disabled.
        /// </summary>
        async Task ExecuteBackCommand()
        {
            IsBusy = true;

            // Disable the back button
            BackCommand.ChangeCanExecute();
            LoginCommand.ChangeCanExecute();

            await Navigation.PopAsync(true);

            // Reset only after the pop completes, then the buttons are refreshed again.
            IsBusy = false;

            BackCommand.ChangeCanExecute();
            LoginCommand.ChangeCanExecute();
        }

        /// <summary>
        /// Has no await, so it completes synchronously apart from the unawaited launch.
        /// </summary>
        public async Task ExecuteForgotCommand()
        {
            SOLRANEXApplication.TrackEvent("FORGOT_PASSWORD");
            Xamarin.Essentials.Launcher.TryOpenAsync("https://www.playportal.example/?neodl=forgotpassword");
        }

        /// <summary>
        /// Reports outcomes through alerts. IsBusy and IsLoading cover the whole request and are
        /// cleared at the end on every branch.
        /// </summary>
        public async Task ExecuteLoginCommand()
        {
            DorreVel.Shared.App.Log("LoginViewModel - ExecuteLoginCommand", "Log in.", true, MobilePriority.Info);
            SOLRANEXApplication.TrackEvent("LOGIN");
            IsBusy = true;
            IsLoading = true;

            // Disable the login and back buttons
            BackCommand.ChangeCanExecute();
            LoginCommand.ChangeCanExecute();

            var result = await Resolver.Resolve<IUserService>()?.Authenticate(Username, Password, true);

            // A null result skips straight to the generic connection alert.
            if (result != null)
            {
                // Records Success or Failure as a property of the tracked event.
                SOLRANEXApplication.TrackEvent("Login", new Dictionary<string, string> { { "Result", result.Success ? "Success" : "Failure" } });
                if (result.Success)
                {
                    // The user is read from the service after authentication, not from the result.
                    User = Resolver.Resolve<IUserService>().CurrentUser;
                    if(ValidateUser())
                    {
                        try
                        {
                            // Pops the login page before pushing EnterCodesPage on the main page's
                            // stack. Navigation errors are only logged, with no alert.
                            await Navigation?.PopAsync(false);
                            await App.Current.MainPage.Navigation.PushAsync(new EnterCodesPage(), false);
                        }
                        catch (Exception ex)
                        {
                            SOLRANEXApplication.LogException(ex);
                        }
                    }
                    else
                    {
                        // The user authenticated, but the user record failed validation.
                        App.Log("LoginViewModel - ExecuteLoginCommand", "Unable to Validate user.", false, MobilePriority.Error);
                        string title = "Error";
                        string message = "We are currently experiencing technical difficulties. Please try again.";
                        Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert(title, message, "Close"));
                    }
                }
                else
                {
                    string title = "Error";
                    string message = "We're currently having difficulties connecting to the server. Please try again.";
                    // The first server message replaces the default title and text; any further
                    // messages are ignored. Without messages the defaults are shown.
                    if (result.Messages.Count > 0)
                    {
                        // The message Type becomes the alert title.
                        title = result.Messages[0].Type;
                        message = result.Messages[0].Message;
                        string messageString = result.Messages[0].Message;


                        // Returns group 1 of the last anchor match. For "Locked <a
                        // href='p'>Unlock</a>" this is "Unlock".
                        string linkText = RegexImplementation("<a\\b[^>]*>(.*?)<\\/a>", messageString, 1);
                        // Group 1 captures the opening quote and \1 requires the same closing
                        // quote; group 2 is the value, "p" in the example above.
                        string linkURL = RegexImplementation("a\\s+(?:[^>]*?\\s+)?href=([\"'])(.*?)\\1", messageString, 2);
                        // A missing or "#" href is replaced by the BaseUrl setting.
                        if(linkURL == "" ||linkURL == "#")
                        {
                            IApplicationService ASer = Resolver.Resolve<IApplicationService>();
                            string siteURL = ASer.RetrieveValue<string>("BaseUrl");
                            // The empty interpolation adds nothing, so linkURL becomes the BaseUrl
                            // value unchanged.
                            linkURL = $"{siteURL}{""}";
                        }


                        // With a link, the title is fixed to "Error" and the anchor is moved out
                        // of the text into the alert's second button.
                        if (linkText != "")
                        {
                            string heading = "Error";
                            // Removes the whole anchor element, so the example leaves "Locked " as
                            // the alert text.
                            messageString = messageString.Replace(getLinkText("<a\\b[^>]*>(.*?)<\\/a>", messageString, 1), "");
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // DisplayAlert returns false when the second button (the link
                                // text) is chosen, which opens linkURL.
                                if(!await App.Current.MainPage.DisplayAlert(heading, messageString, "Close", linkText))
                                {
                                    Xamarin.Essentials.Launcher.TryOpenAsync(linkURL);
                                }
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert(title, message, "Close"));
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert(title, message, "Close"));
                    }
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("Error", "We're currently having difficulties connecting to the server. Please try again.", "Close"));
            }

            // Runs after every branch. Alerts queued on the main thread may still be showing when
            // the buttons re-enable.
            IsBusy = false;
            IsLoading = false;

            BackCommand.ChangeCanExecute();
            LoginCommand.ChangeCanExecute();
        }

        /// <summary>
        /// A missing user fails at once; otherwise non-short-circuit &amp; evaluates every check
        /// even after one fails; flags must be exactly 0 or 1, counts and id non-negative,
        /// activation empty, and date strings empty or parseable.
        /// </summary>
        private bool ValidateUser()
        {
            // validate user data types for authentication
            return User != null &&
                (User.Activated == 1 || User.Activated == 0)  & 
                string.IsNullOrEmpty(User.Activation) & 
                IsValidEmail(User.Email) & 
                User.Games >= 0 & 
                 (User.Guest == 1 || User.Guest == 0) &
                 User.Id >= 0 &
                 (User.IsAdmin == 1 || User.IsAdmin == 0) &
                 (string.IsNullOrEmpty(User.LastUpdated) || DateTime.TryParse(User.LastUpdated, out DateTime dateTimeResult)) &
                 (string.IsNullOrEmpty(User.LastVisit) || DateTime.TryParse(User.LastVisit, out dateTimeResult)) &
                 (string.IsNullOrEmpty(User.PasswordChanged) || DateTime.TryParse(User.PasswordChanged, out dateTimeResult)) &
                 (string.IsNullOrEmpty(User.PasswordExpiry) || DateTime.TryParse(User.PasswordExpiry, out dateTimeResult)) &
                 (string.IsNullOrEmpty(User.Registered) || DateTime.TryParse(User.Registered, out dateTimeResult));
        }

        /// <summary>
        /// The address must parse and match the input exactly. Text with a display name in angle
        /// brackets parses, but its Address is only the bracketed part, so it fails. A null or
        /// malformed value throws, which is logged and returns false.
        /// </summary>
        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch (Exception ex)
            {
                DorreVel.Shared.App.Log("IsValidEmail", email + " is invalid", ex, true, MobilePriority.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns the requested group from the last match, or "" when nothing matches.
        /// </summary>
        string RegexImplementation( string regex, string text, int group)
        {
            string result = "";
            Regex rx = new Regex(regex);
            var matches = rx.Matches(text);
            foreach (Match match in matches)
            {

                result = match.Groups[group].Value;
            }
            return result;
        }
        /// <summary>
        /// Like RegexImplementation, but returns the whole text of the last match, so the caller
        /// can strip the complete anchor element.
        /// </summary>
        string getLinkText(string regex, string text, int group)
        {
            string result = "";
            Regex rx = new Regex(regex);
            var matches = rx.Matches(text);
            foreach (Match match in matches)
            {

                result = match.Value;
            }
            return result;
        }
    }
}
