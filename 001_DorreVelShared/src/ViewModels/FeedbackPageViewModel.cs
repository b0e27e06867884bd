/*
 * Backs a feedback form that sends name, email, subject and message to the support service.
 * Signed-in users get name and email filled from their profile, and those fields are locked and
 * greyed. OnAuthenticationChanged repeats this whenever the sign-in state changes, but also
 * requires ValidateUser to accept the user object; otherwise it clears the two fields and unlocks
 * them. Submitting checks the fields in order, stops at the first failure and shows its text
 * through MissingData. Only then does it post, showing the server's first message or a default
 * text.
 */
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Support;
using SOLRANEX.Core.Validation;
using SOLRANEX.Forms.MVVM.ViewModels;
using System;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorreVel.Shared.ViewModels
{
    class FeedbackPageViewModel : AuthenticatedViewModel
    {
        #region Fields
        Command _Command;
        string _Email;
        string _Message;
        string _Name;
        string _Subject;
        bool _IsEnabled;
        /// <summary>
        /// Background for editable fields; disabledEntryColor marks the locked name and email of a
        /// signed-in user.
        /// </summary>
        private Color defaultEntryColor = Color.FromHex("#F2F2F2");
        private Color disabledEntryColor = Color.Gray;
        Color _EntryBGColor;
        #endregion

        #region Constructor
        public FeedbackPageViewModel()
        {
            Email = string.Empty;
            Message = string.Empty;
            Name = string.Empty;
            Subject = string.Empty;
            Title = "Feedback";

            // Unlike OnAuthenticationChanged, the constructor checks only IsAuthenticated and does
            // not run ValidateUser before prefilling.
            if (IsAuthenticated)
            {
                Name = $"{User.GetProfileItem<string>("first")} {User.GetProfileItem<string>("last")}";
                Email = User.Email;
                IsEnabled = false;
                EntryBGColor = disabledEntryColor;
            }
            else
            {
                IsEnabled = true;
                EntryBGColor = defaultEntryColor;
            }
        }
        #endregion

        #region Properties
        public Command Command =>
             _Command ?? (_Command = new Command(async obj => await ExecuteCommand(obj)));

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        public string Message
        {
            get { return _Message; }
            set { SetProperty(ref _Message, value); }
        }

        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        public string Subject
        {
            get { return _Subject; }
            set { SetProperty(ref _Subject, value); }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        public Color EntryBGColor
        {
            get { return _EntryBGColor; }
            set { SetProperty(ref _EntryBGColor, value); }
        }
        #endregion

        #region Executed Operations
        async Task ExecuteCommand(object obj)
        {
            IsBusy = true;
            Command.ChangeCanExecute();

            if (obj is string)
            {
                var param = obj as string;
                switch (param)
                {
                    case "Back":
                        await Navigation.PopAsync(true);
                        await Task.Delay(500);
                        break;
                    case "Submit":
                        await SubmitEntry();
                        break;
                    default:
                        // Any action string other than "Back" or "Submit" throws; non-string
                        // parameters fall through and only toggle IsBusy.
                        throw new NotImplementedException();
                }
            }

            IsBusy = false;
            Command.ChangeCanExecute();
        }

        async Task SubmitEntry()
        {
            IsLoading = true;

            // The checks are joined with short-circuit &&, so only the first one that fails shows
            // its message; an empty email fails before the pattern runs. The pattern match is
            // limited to 250 ms.
            if (SOLRANEXContract.Validate(!string.IsNullOrWhiteSpace(Name), MissingData, "The Name field is required.")
                && SOLRANEXContract.Validate(!string.IsNullOrEmpty(Email) && Regex.IsMatch(Email, "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250)), MissingData, "A valid email is required.")
                && SOLRANEXContract.Validate(!string.IsNullOrWhiteSpace(Subject), MissingData, "The Subject field is required.")
                && SOLRANEXContract.Validate(!string.IsNullOrWhiteSpace(Message), MissingData, "The Inquiry field is required."))
            {
                var service = Resolver.Resolve<ISupportService>();
                var result = await service?.SubmitFeedback(Name, Email, Subject, Message);
                if (result != null)
                {
                    if (result.Success)
                    {
                        // Only Subject and Message are cleared after success; Name and Email stay
                        // for another submission.
                        Subject = string.Empty;
                        Message = string.Empty;

                        var message = "Thank you for your feedback.";

                        if (result.Messages.Count > 0)
                            message = result.Messages[0].Message;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Success", message, "Close"); // Display Alert on UI thread
                        });
                    }
                    else
                    {
                        var title = "Error";
                        var message = "We're currently having difficulties connecting to the server. Please try again.";

                        if (result.Messages.Count > 0)
                        {
                            // On failure the first message's Type becomes the alert title and its
                            // text the body; with no messages the fixed error title and text are
                            // used.
                            title = result.Messages[0].Type;
                            message = result.Messages[0].Message;
                        }

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, "Close"); // Display Alert on UI thread
                        });
                    }
                }
            }
            IsLoading = false;
        }

        /// <summary>
        /// Shows the validation text, then clears IsBusy only after the user closes the alert.
        /// </summary>
        void MissingData(object obj) => Device.BeginInvokeOnMainThread(async () =>
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", obj.ToString(), "Close"); // Display Alert on UI thread
            IsBusy = false;
        });


        protected override void OnAuthenticationChanged()
        {
            if (IsAuthenticated && ValidateUser())
            {
                Name = $"{User.GetProfileItem<string>("first")} {User.GetProfileItem<string>("last")}";
                Email = User.Email;
                IsEnabled = false;
                EntryBGColor = disabledEntryColor;
            }
            else
            {
                Name = string.Empty;
                Email = string.Empty;
                IsEnabled = true;
                EntryBGColor = defaultEntryColor;
            }
        }

        /// <summary>
        /// Every condition must hold: the activation, guest and admin flags are 0 or 1, Games and
        /// Id are non-negative, Activation is empty and the email passes IsValidEmail. Each date
        /// string is either empty or accepted by DateTime.TryParse.
        /// </summary>
        private bool ValidateUser() => User != null &
            (User.Activated == 1 || User.Activated == 0) &
            string.IsNullOrEmpty(User.Activation) &
            IsValidEmail(User.Email) &
            User.Games >= 0 &
            (User.Guest == 1 || User.Guest == 0) &
            User.Id >= 0 &
            (User.IsAdmin == 1 || User.IsAdmin == 0) &
            
            (string.IsNullOrEmpty(User.LastUpdated) || DateTime.TryParse(User.LastUpdated, out DateTime dt)) &
            (string.IsNullOrEmpty(User.LastVisit) || DateTime.TryParse(User.LastVisit, out dt)) &
            (string.IsNullOrEmpty(User.PasswordChanged) || DateTime.TryParse(User.PasswordChanged, out dt)) &
            (string.IsNullOrEmpty(User.PasswordExpiry) || DateTime.TryParse(User.PasswordExpiry, out dt)) &
            (string.IsNullOrEmpty(User.Registered) || DateTime.TryParse(User.Registered, out dt));

        bool IsValidEmail(string email)
        {
            try
            {
                MailAddress m = new MailAddress(email);

                return m.Address == email;
            }
            catch (Exception exc)
            {
                // Parse failures are logged at error priority and reported as invalid rather than
                // rethrown.
                App.Log("IsValidEmail", $"{email} is invalid", exc, true, Shared.Services.Mobile.MobilePriority.Error);
                return false;
            }
        }
        #endregion
    }
}
