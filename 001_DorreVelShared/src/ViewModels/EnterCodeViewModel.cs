/*
 * Runs the page where a user enters a game number and an entry code to earn prize games. When the
 * view appears it fires "Previous" through Command to clear the inputs and reload the
 * unplayed-game count and oldest game id. It then asks the throttle service whether input should
 * be greyed out. Submitting sends the code in one of two argument slots chosen by its length. On
 * success the count rises, the returned game id is stored and Previous runs after the alert
 * closes; on failure the game number is rechecked to pick which border shows an error, and any
 * link in the server message becomes a second alert button. Play hands _GameId to the game page's
 * prize-game command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.Models;

using Xamarin.Forms;
using SOLRANEX.Core.Validation;
using SOLRANEX.Forms.MVVM.ViewModels;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Login;
using SOLRANEX.Core.Services.Game;
using DorreVel.Shared.Extensions;
using System.Text.RegularExpressions;
using SOLRANEX.Core.Services.Api;

using Text = System.Text;

using Model = DorreVel.Shared.Models;
using SOLRANEX.Forms.MVVM.Models.Menu;
using SOLRANEX.Forms.GUI.Core;
using SOLRANEX.Core.Services.Application;
using SOLRANEX.Forms.MVVM.Events;
using DorreVel.Shared.Services.Cashword;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SOLRANEX.Core.Services.User;
using SOLRANEX.Core.Services.Balance;
using static SOLRANEX.Core.Services.Login.LoginService;

namespace DorreVel.Shared.ViewModels
{
    public class EnterCodeViewModel : AuthenticatedViewModel
    {
        #region Fields
        Command _Command;
        Command _EntryCommand;
        string _EntryCode;
        string _GameNumber;
        bool _BorderError;
        bool _BorderGameError;
        /// <summary>
        /// Game id passed to the game page's prize-game command by Play; set from the oldest
        /// unplayed game in Previous or from a successful submission's result.
        /// </summary>
        int _GameId;
        bool _PlayNowVisible;
        bool _EntryEnabled;
        bool _GameEnabled;
        bool _SubmitEnabled;
        Color _GameBG;
        Color _SubmitBG;
        Color _EntryBG;
        int _PrizeGamesLeft;
        string _PrizeGamesLeftText;
        #endregion

        #region Properties
        /// <summary>
        /// Created on first access with no can-execute predicate; the parameter is an action name
        /// string, and any non-string parameter only toggles IsBusy.
        /// </summary>
        public Command Command =>
             _Command ?? (_Command = new Command(async obj => await ExecuteCommand(obj)));

        public Command EntryCommand
        {
            // Can execute only while EntryEnabled is true, but changing EntryEnabled does not
            // re-query this, so callers call ChangeCanExecute afterwards, as the locked-account
            // path in SubmitEntry does.
            get { return _EntryCommand ?? (_EntryCommand = new Command(async () => await ExecuteEntryCommand(), () => EntryEnabled)); }
            set { _EntryCommand = value; }
        }

        public string EntryCode
        {
            get { return _EntryCode; }
            set { SetProperty(ref _EntryCode, value); }
        }

        public string GameNumber
        {
            get { return _GameNumber; }
            set { SetProperty(ref _GameNumber, value); }
        }

        public bool BorderError
        {
            get { return _BorderError; }
            set { SetProperty(ref _BorderError, value); }
        }

        public bool BorderGameError
        {
            get { return _BorderGameError; }
            set { SetProperty(ref _BorderGameError, value); }
        }

        public bool EntryEnabled
        {
            get { return _EntryEnabled; }
            set { SetProperty(ref _EntryEnabled, value); }
        }

        public Color GameBG
        {
            get { return _GameBG; }
            set { SetProperty(ref _GameBG, value); }
        }

        public Color SubmitBG
        {
            get { return _SubmitBG; }
            set { SetProperty(ref _SubmitBG, value); }
        }

        public Color EntryBG
        {
            get { return _EntryBG; }
            set { SetProperty(ref _EntryBG, value); }
        }

        public bool GameEnabled
        {
            get { return _GameEnabled; }
            set { SetProperty(ref _GameEnabled, value); }
        }

        public bool PlayNowVisible
        {
            get { return _PlayNowVisible; }
            set { SetProperty(ref _PlayNowVisible, value); }
        }

        public bool SubmitEnabled
        {
            get { return _SubmitEnabled; }
            set { SetProperty(ref _SubmitEnabled, value); }
        }

        public int PrizeGamesLeft
        {
            get { return _PrizeGamesLeft; }
            // Passes OnPrizeGamesLeftChanged as the change callback, so the Play Now button and
            // its label follow the count.
            set { SetProperty(ref _PrizeGamesLeft, value, OnPrizeGamesLeftChanged); }
        }

        public string PrizeGamesLeftText
        {
            get { return _PrizeGamesLeftText; }
            set { SetProperty(ref _PrizeGamesLeftText, value); }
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
                    case "Play":
                        // Starting a prize game is skipped while the app instance reports itself
                        // expired.
                        if (!App.Instance.IsExpired)
                            await Play();
                        break;
                    case "Previous":
                        await Previous();
                        break;
                    case "Submit":
                        await SubmitEntry();
                        break;
                    case "EligibleGame":
                        var setting = Resolver.Resolve<IApplicationService>();
                        // Appends the page fragment straight to the configured BaseUrl; no
                        // separator is inserted between them.
                        var eligibleUrl = $"{setting.RetrieveValue<string>("BaseUrl")}{"cashword#eligible"}";
                        SOLRANEXApplication.TrackEvent("ELIGIBLE");
                        Xamarin.Forms.Device.OpenUri(new Uri(eligibleUrl));
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            
            IsBusy = false;
            Command.ChangeCanExecute();
        }

        async Task ExecuteEntryCommand()
        {
            // When the app is expired the entry command does nothing at all, not even toggling
            // IsBusy.
            if (!App.Instance.IsExpired)
            {
                IsBusy = true;
                EntryCommand.ChangeCanExecute();

                await SubmitEntry();
               
                IsBusy = false;
                EntryCommand.ChangeCanExecute();
            }
        }
        #endregion

        void OnPrizeGamesLeftChanged()
        {
            // Zero or a negative count hides Play Now and clears the label; 1 gives "1 Game
            // Available", 3 gives "3 Games Available".
            if (PrizeGamesLeft <= 0)
            {
                PlayNowVisible = false;
                PrizeGamesLeftText = string.Empty;
            }
            else
            {
                PlayNowVisible = true;
                PrizeGamesLeftText = $"{PrizeGamesLeft} {(PrizeGamesLeft == 1 ? "Game Available" : "Games Available")}";
            }
        }

        async Task Play()
        {
            // Google Analytics
            string gaMsg = "PlayNow";
            var gaParams = new Dictionary<string, string>
            {
                { "Page", "EnterCodesPage"},
            };
            SOLRANEXApplication.TrackEvent(gaMsg, gaParams);

            App.Log("EnterCodeViewModel - Play", "Play prize game.", true, Shared.Services.Mobile.MobilePriority.Info);

            // The game page command runs only if it exists and accepts _GameId. The navigation
            // back to the root page runs either way.
            if (App.Instance.GamePage.RequestPrizeGameCommand != null && App.Instance.GamePage.RequestPrizeGameCommand.CanExecute(_GameId))
                App.Instance.GamePage.RequestPrizeGameCommand.Execute(_GameId);

            try
            {
                await Navigation.PopToRootAsync(false);
            }
            catch (Exception err)
            {
                // A failed pop to the root page is logged and swallowed, so Play still completes.
                SOLRANEXApplication.LogException(err);
            }
        }

        async Task Previous()
        {
            IsLoading = true;
            
            GameNumber = string.Empty;
            EntryCode = string.Empty;

            // Inputs are cleared first. If the call returns null or fails, PrizeGamesLeft and
            // _GameId keep their earlier values.
            var result = await Resolver.Resolve<IGamesService>()?.Unplayed("cashword");
            if (result != null && result.Success)
            {
                var games = result.Data;
                PrizeGamesLeft = games.Count;
                _GameId = games.Oldest;
            }
            
            IsLoading = false;
        }

        /// <summary>
        /// Runs "Previous" through Command without awaiting it, so the reload runs alongside the
        /// throttle request. Submit is switched off until the throttle answer arrives.
        /// </summary>
        public override async void OnViewAppearing()
        {
            base.OnViewAppearing();

            if (Command != null && Command.CanExecute("Previous"))
                Command.Execute("Previous");

            SubmitEnabled = false;
            // Starts empty, so a response without a "throttle" key is treated as not throttled.
            string result_token = "";

            var checkThrottle = await Resolver.Resolve<ICashwordService>().CheckThrottle();
           
            if (checkThrottle.Success)
            {
                foreach (KeyValuePair<string, JToken> pair in checkThrottle.Data)
                {
                    if (pair.Key == "throttle")
                    {
                        JToken value = pair.Value;

                        result_token = value.ToString();
                    }
                }
                
                // Only the string "1" locks and greys the inputs; any other value, and a failed
                // throttle call, enables them with white fields and the purple submit colour.
                if (result_token == "1")
                {

                    GameEnabled = false;
                    EntryEnabled = false;
                    SubmitEnabled = false;
                    GameBG = Color.LightGray;
                    EntryBG = Color.LightGray;
                    SubmitBG = Color.DarkGray;
                }
                else
                {
                    GameEnabled = true;
                    EntryEnabled = true;
                    SubmitEnabled = true;
                    GameBG = Color.White;
                    EntryBG = Color.White;
                    SubmitBG = AppConfig.ColorPurple;
                }
            }
            else
            {
                GameEnabled = true;
                EntryEnabled = true;
                SubmitEnabled = true;
                GameBG = Color.White;
                EntryBG = Color.White;
                SubmitBG = AppConfig.ColorPurple;
            }
        }

        async Task SubmitEntry()
        {
            IsLoading = true;

            // Google Analytics
            SOLRANEXApplication.TrackEvent("SUBMIT_CODE");
            string gaMsg = "SubmitCode";
            var gaParams = new Dictionary<string, string>
            {
                { "Page", "EnterCodesPage"},
            };
            SOLRANEXApplication.TrackEvent(gaMsg, gaParams);

            var title = "Error";
            var message = "We are currently having difficulty connecting to the server. Please try again soon.";
            var button = "Close";
            var gamenum = 0;

            App.Log("EnterCodeViewModel - Submit", "Submit entry. Game: " + GameNumber + " EntryCode: " + EntryCode, true, Shared.Services.Mobile.MobilePriority.Info);

            // A game number that is not an integer skips the whole submission silently; only
            // IsLoading is toggled.
            if (int.TryParse(GameNumber, out gamenum))
            {
                var service = Resolver.Resolve<IGamesService>();
                ApiResult<GameEntry> result = null;

                // An 8-character code goes in the fifth argument and a 10-character code in the
                // sixth. Any other length leaves result null, which falls through to the "Invalid
                // API result" branch with the default connection error text.
                if (EntryCode.Length == 8)
                    result = await service?.SubmitEntry("cashword", gamenum.ToString(), null, null, EntryCode, null);

                if (EntryCode.Length == 10)
                    result = await service?.SubmitEntry("cashword", gamenum.ToString(), null, null, null, EntryCode);

                if (result != null)
                {
                    if (result.Success)
                    {
                        this.BorderError = false;
                        this.BorderGameError = false;
                        // Google Analytics
                        string gaMsg2 = "SubmitCode";
                        var gaParams2 = new Dictionary<string, string>
                        {
                            { "Result", "Success" },
                        };
                        SOLRANEXApplication.TrackEvent(gaMsg2, gaParams2);
                        
                        App.Log("Submit-Entry", "Success! Code: " + EntryCode, true, Shared.Services.Mobile.MobilePriority.Info);
                        GameNumber = string.Empty;
                        EntryCode = string.Empty;

                        // Raised locally so Play Now shows at once; Previous reloads the server
                        // count after the alert is closed.
                        PrizeGamesLeft = PrizeGamesLeft + 1;

                        _GameId = result.Data.Game.Id;

                        title = "Success!";
                        message = string.Empty;
                        // Joins only messages typed "Success", separated by blank lines, so
                        // ["A","B"] gives "A\n\nB". If there are none, the alert body is empty.
                        foreach (var itm in result.Messages)
                        {
                            if (itm.Type == "Success")
                            {
                                if (!string.IsNullOrEmpty(message)) message += "\n\n";
                                message += itm.Message;
                            }
                        }

                        // The alert is posted to the UI thread and not awaited, so IsLoading is
                        // cleared before the user closes it. Previous runs only after dismissal.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Display Alert on UI thread
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, button); 
                            await Previous();  
                        });
                    }
                    else
                    {
                        // Runs before the message is built, while GameNumber still holds the
                        // rejected value, because failure does not clear the inputs.
                        await IsGameValidAsync(GameNumber);
                        title = "Invalid Code";
                        // Only the first server message is used; with no messages the default
                        // connection error text stays.
                        if (result.Messages.Count > 0) message = result.Messages[0].Message; 
                        // Google Analytics
                        string gaMsg2 = "Submit Code";
                        var gaParams2 = new Dictionary<string, string>
                        {
                            { "Result", message },
                        };
                        SOLRANEXApplication.TrackEvent(gaMsg2, gaParams2);

                        // Takes the inner text and the quoted href of the last anchor in the
                        // message. For example, "Too many tries. <a href='#'>account locked</a>"
                        // gives linkText "account locked" and linkURL "#", which is then replaced
                        // by BaseUrl.
                        string linkText = RegexImplementation("<a\\b[^>]*>(.*?)<\\/a>", message, 1);
                        string linkURL = RegexImplementation("a\\s+(?:[^>]*?\\s+)?href=([\"'])(.*?)\\1", message, 2);

                        if (linkURL == "" || linkURL == "#") {
                            var setting = Resolver.Resolve<IApplicationService>();
                            linkURL = $"{setting.RetrieveValue<string>("BaseUrl")}";

                        }
                        
                        // The match is case-sensitive and made on the link text only. A match
                        // clears and disables both inputs and the entry command, greys their
                        // backgrounds and removes both error borders.
                        if (linkText.Contains("account locked")) {
                            title = "Locked Account";
                            // Disable all the things
                            GameEnabled = false;
                            EntryEnabled = false;
                            EntryCommand.ChangeCanExecute();
                            SubmitEnabled = false;
                            EntryCode = "";
                            GameNumber = "";
                            GameBG = Color.LightGray;
                            EntryBG = Color.LightGray;
                            BorderError = false;
                            BorderGameError = false;
                        }

                        if (linkText != "")
                        {
                            // Removes the whole anchor markup, leaving "Too many tries. " in the
                            // example above. The link text becomes the cancel button, and choosing
                            // it makes DisplayAlert return false, which opens linkURL.
                            message = message.Replace(getLinkText("<a\\b[^>]*>(.*?)<\\/a>", message, 1),"");
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Display Alert on UI thread
                                bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, button, linkText);
                                if (!answer)
                                {
                                    Device.OpenUri(new Uri(linkURL));
                                }
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, button);
                            });
                        }
                        
                    }
                }
                else
                {
                    // Google Analytics
                    string gaMsg2 = "Submit Code";
                    var gaParams2 = new Dictionary<string, string>
                    {
                        { "Result", "Invalid API result" },
                    };
                    SOLRANEXApplication.TrackEvent(gaMsg2, gaParams2);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Display Alert on UI thread
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, button);
                    });
                }

                
            }
            IsLoading = false;
        }

        /// <summary>
        /// Returns the requested group of the last match, or an empty string when nothing matches.
        /// </summary>
        private string RegexImplementation(string regex, string text, int group)
        {
            var value = "";
            Regex regImplementation = new Regex(regex);
            MatchCollection matches = regImplementation.Matches(text);
            foreach (Match match in matches)
            {
                value = match.Groups[group].Value;
            }
            return value;
        }

        /// <summary>
        /// Same search as RegexImplementation, but returns the full text of the last match, such as
        /// the complete anchor tag.
        /// </summary>
        private string getLinkText(string regex, string text, int group)
        {
            var value = "";
            Regex regImplementation = new Regex(regex);
            MatchCollection matches = regImplementation.Matches(text);
            foreach (Match match in matches)
            {
                value = match.Value;
            }
            return value;
        }

        /// <summary>
        /// Checks the GameNumber property rather than its argument. A "game" value of "0" marks the
        /// game number border; any other value or a missing key marks the entry-code border
        /// instead. A failed call clears both borders.
        /// </summary>
        async Task IsGameValidAsync(string Gamenum)
        {
            string result_token = "";

            var checkThrottle = await Resolver.Resolve<ICashwordService>().CheckGameNumber(GameNumber);

            if (checkThrottle.Success)
            {
                foreach (KeyValuePair<string, JToken> pair in checkThrottle.Data)
                {
                    if (pair.Key == "game")
                    {
                        JToken value = pair.Value;
                        
                        result_token = value.ToString();
                    }
                }
                if (result_token == "0")
                {
                    BorderGameError = true;
                    BorderError = false;
                }
                else
                {
                    BorderGameError = false;
                    BorderError = true;
                }
            }

            else
            {
                BorderGameError = false;
                BorderError = false;
            }
        }
    }
}
