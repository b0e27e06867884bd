/*
 * Runs the forgot-password modal: Command is disabled while IsBusy and handles "Back", which
 * closes the modal, and "Submit". Submit checks the email pattern locally, calls the
 * forgot-password service, and builds the alert title and text from how many messages come back.
 * It shows the alert and closes the modal only when the call succeeded.
 */
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Support;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

using SOLRANEX.Core.Services.Application;

namespace DorreVel.Shared.ViewModels
{
    public class ForgotPasswordViewModel : ViewModel
    {
        #region Fields
        Command _Command;
        string _Email;
        #endregion

        #region Properties
        public Command Command =>
             _Command ?? (_Command = new Command(async obj => await _ExecuteCommand(obj), obj => !IsBusy));

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }
            
        #endregion


        #region Execute Operations
        async Task _ExecuteCommand(object obj)
        {
            // Non-string parameters are ignored before IsBusy is touched, so the command stays
            // enabled.
            if (!(obj is string)) return;

            IsBusy = true;
            Command.ChangeCanExecute();

            var param = obj as string;
            switch (param)
            {
                case "Back":
                    await Navigation.PopModalAsync(true);
                    break;
                case "Submit":
                    await _ExecuteForgotPassword();
                    break;
                default:
                    // Unknown action strings are only written to the console; nothing throws.
                    System.Console.WriteLine(param);
                    break;
            }

            IsBusy = false;
            Command.ChangeCanExecute();
        }

        async Task _ExecuteForgotPassword()
        {
            IsLoading = true;
            var title = "Error";
            var message = "We are currently having difficulty connecting to the server. Please try again soon.";
            var button = "Close";

            // An empty or badly formed email shows an alert and stops here without calling the
            // service.
            if (string.IsNullOrEmpty(Email) || !Regex.IsMatch(Email, "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$")) { await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, "Please enter a valid email.", button); } // Display Alert on UI thread
            else
            {
                var service = Resolver.Resolve<IForgotPasswordService>();

                // Google Analytics
                SOLRANEXApplication.TrackEvent("Submit Reset Password");
                
                var result = await service.ForgotPasswordCall(Email);
                if (result != null)
                {
                    // Google Analytics
                    string gaMsg = "Submit Reset Password";
                    var gaParams = new Dictionary<string, string>
                    {
                        { "Result", result.Success ? "Success" : "Failure"},
                    };
                    SOLRANEXApplication.TrackEvent(gaMsg, gaParams);

                    var length = result.Messages.Count;

                    // With 0 messages the text is fixed and depends on Success. With 1 message its
                    // text is the body, and the title becomes "Success!" only on success. With 2
                    // or more, the first message is the title and the rest are joined with blank
                    // lines, so ["T","A","B"] gives title "T" and body "A\n\nB".
                    switch (length)
                    {
                        case 0:
                            if (result.Success)
                            {
                                title = "Success!";
                                message = "Successfully sent password reset request.";
                            }
                            else
                            {
                                message = "Failed to send password reset request.";
                            }
                            break;
                        case 1:
                            if (result.Success)
                            {
                                title = "Success!";
                            }
                            message = result.Messages.First().Message;
                            break;
                        default:
                            title = result.Messages.First().Message;
                            message = string.Empty;

                            for (int i = 1; i < length; i++)
                            {
                                if (i != 1) message += "\n\n";
                                message += result.Messages[i].Message;
                            }                             
                            break;
                    }
                }
                
                // A null result reaches this alert with the default "Error" title and connection
                // text.
                SOLRANEXApplication.DisplayAlert(title, message, button);
                
                if(result !=null && result.Success)
                {
                    // The modal closes only on a successful result; failures leave the user on the
                    // page to retry.
                    await Navigation.PopModalAsync(true);
                }
            }
            IsLoading = false;
           
        }
        
        #endregion
    }
}
