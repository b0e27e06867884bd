/*
 * Drives the buy-online page. It loads a single advert when the page is navigated to, then opens
 * either the advert's Url or its UrlAlt in the device browser when the user taps. IsBusy and
 * IsAdLoading gate the three commands. Each execute method sets its flag and calls
 * ChangeCanExecute on the related commands before it starts and again when it finishes, so bound
 * buttons enable and disable in step.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

using SOLRANEX.Core.Services.Utilities;
using SOLRANEX.Core.IOC;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.ViewModels;

namespace DorreVel.Shared.ViewModels
{
    public class BuyOnlinePageViewModel : NavigationAwareViewModel
    {

        #region Member Variables

        private Command _AdClickCommand;
        private AdInfo _AdInfo;
        private bool _IsAdLoading;

        private Command _LoadAdCommand;
        private Command _LetsPlayCommand;
        #endregion
        #region Commands

        public Command AdClickCommand
        {
            get
            {
                // Executable only while IsBusy is false, so a second tap is refused while an open
                // is in progress.
                return this._AdClickCommand ?? (this._AdClickCommand = new Command(async (param) =>
                {
                    await this.ExecuteAdClickCommand(param);
                }, (param) =>
                {
                    return this.IsBusy == false;
                })
                );
            }
        }
        #endregion
        #region Public Accessors
        public AdInfo AdInfo
        {
            get { return this._AdInfo; }
            set { SetProperty(ref this._AdInfo, value); }
        }

        public bool IsAdLoading
        {
            get { return this._IsAdLoading; }
            set { SetProperty(ref this._IsAdLoading, value); }
        }

        public Command LetsPlayCommand
        {
            get
            {
                return this._LetsPlayCommand ?? (_LetsPlayCommand = new Command(async () =>
                {
                    await ExecuteLetsPlayCommand();
                }, () =>
                {
                    // Also requires a loaded AdInfo, because the handler reads AdInfo.UrlAlt.
                    return !IsBusy && AdInfo != null;
                }));
            }
        }

        #endregion


        public Command LoadAdCommand
        {
            get
            {
                return this._LoadAdCommand ?? (_LoadAdCommand = new Command(async (obj) =>
                {
                    await ExecuteLoadAd(obj);
                }, (obj) =>
                {
                    // Runs only when no load is in progress and no advert is held yet. A
                    // successful load therefore blocks any further loads, while a null result
                    // leaves the command available for the next navigation.
                    return this.IsAdLoading == false && AdInfo == null;
                }));
            }
        }

        private async Task ExecuteAdClickCommand(object obj)
        {
            IsBusy = true;
            this.AdClickCommand.ChangeCanExecute();
            this.LetsPlayCommand.ChangeCanExecute();

            // A parameter that is not an AdInfo skips the open but still resets IsBusy below.
            if (obj != null && obj is AdInfo)
            {
                try
                {
                    AdInfo ad = (AdInfo)obj;

                    // A missing or malformed Url throws here and goes to the catch block, so the
                    // click event is tracked only when the browser call succeeds.
                    Device.OpenUri(new Uri(ad.Url));

                    var events = new Dictionary<string, string> {
                    {"Ad Name", ad.Name},
                    {"Page", "Buy Online Page" }
                };

                    SOLRANEXApplication.TrackEvent(
                        "Ad Click",
                        events
                    );

                    // Holds IsBusy for half a second after opening, so both tap commands stay
                    // disabled during that time.
                    await Task.Delay(500);
                }
                catch (Exception ex)
                {
                    App.Log("BuyOnlinePageViewModel.cs - ExecuteAdClick", "", ex, true, Shared.Services.Mobile.MobilePriority.Error);
                    SOLRANEXApplication.LogException(ex, "HomeViewModel.cs - ExecuteAdClick");
                }
            }

            // Runs after the catch block as well, so the commands are re-enabled even when opening
            // the Uri failed.
            this.IsBusy = false;
            this.AdClickCommand.ChangeCanExecute();
            this.LetsPlayCommand.ChangeCanExecute();
        }

        private async Task ExecuteLetsPlayCommand()
        {
            IsBusy = true;
            this.AdClickCommand.ChangeCanExecute();
            this.LetsPlayCommand.ChangeCanExecute();

            try
            {
                Device.OpenUri(new Uri(AdInfo.UrlAlt));

                SOLRANEXApplication.TrackEvent(
                    "Lets Play Button Tap"
                );

                await Task.Delay(500);
            }
            catch (Exception ex)
            {
                App.Log("BuyOnlinePageViewModel.cs - ExecuteLetsPlay", "", ex, true, Shared.Services.Mobile.MobilePriority.Error);
                SOLRANEXApplication.LogException(ex, "BuyOnlinePageViewModel.cs - ExecuteLetsPlayCommand");
            }

            this.IsBusy = false;
            this.AdClickCommand.ChangeCanExecute();
            this.LetsPlayCommand.ChangeCanExecute();
        }

        private async Task ExecuteLoadAd(Object obj)
        {
            this.IsAdLoading = true;
            this.LoadAdCommand.ChangeCanExecute();
            this.LetsPlayCommand.ChangeCanExecute();
            this.AdClickCommand.ChangeCanExecute();

            // Fetches the advert under the "buy_online_3" key. On a null result AdInfo keeps its
            // previous value and only an info log entry is written.
            var result = await Resolver.Resolve<IUtilitiesService>()?.Ad("buy_online_3");

            if (result != null)
            {
                AdInfo = result;
            }
            else
            {
                App.Log("BuyOnlinePageViewModel.cs - ExecuteLoadAd", "Null ad", true, Shared.Services.Mobile.MobilePriority.Info);
            }

            this.IsAdLoading = false;
            this.LoadAdCommand.ChangeCanExecute();
            this.LetsPlayCommand.ChangeCanExecute();
            this.AdClickCommand.ChangeCanExecute();
        }


        public override void OnNavigatingTo(Page previousView)
        {
            // Starts the advert load each time the page is navigated to, and the CanExecute guard
            // makes this a no-op once an advert has loaded.
            if (LoadAdCommand != null && LoadAdCommand.CanExecute(null))
            {
                LoadAdCommand.Execute(null);
            }
        }
    }
}
