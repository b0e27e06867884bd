/*
 * Backs the main page: it greets the signed-in user, loads and opens a banner ad, routes button
 * presses to other pages, and switches music and sound effects on or off. Sound state is saved in
 * the caching service under MusicToggle and SfxToggle, mirrored in the two image-source
 * properties, and broadcast through Monitor events. Each command guards itself with IsBusy,
 * IsAdLoading or IsSoundBusy and calls ChangeCanExecute when it starts and when it finishes, so
 * bound buttons re-read CanExecute. Each time the page is navigated to, OnNavigatingTo resyncs the
 * sound images and runs LoadAdCommand, which only fires while no ad is held.
 */
using System;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Collections.Generic;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Caching;
using SOLRANEX.Core.Services.User;
using SOLRANEX.Core.Services.Utilities;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM;
using SOLRANEX.Forms.MVVM.ViewModels;
using SOLRANEX.Games.Monitor;
using Xamarin.Forms;
using DorreVel.Shared.Pages;
using DorreVel.Shared.Services.Mobile;

namespace DorreVel.Shared.ViewModels
{
    internal class MainPageViewModel : AuthenticatedViewModel, INavigationAware
    {
        #region Declare

        public Command _AdClickCommand;
        /// <summary>
        /// Static, so an ad loaded by one instance is seen by every later MainPageViewModel, and
        /// LoadAdCommand then stays disabled for the rest of the process.
        /// </summary>
        private static AdInfo _AdInfo;
        private bool _IsAdLoading;
        private bool _IsSoundBusy;
        private Command _LoadAdCommand;
        private string _MusicImageSource;
        private string _Name;
        private Command _NavigationCommand;
        private string _SfxImageSource;
        private Command _ToggleSoundCommand;

        #endregion Declare

        #region Public Access Components

        public Command AdClickCommand => _AdClickCommand ?? (_AdClickCommand = new Command((async obj => await ExecuteAdClick(obj)), (obj => (!IsBusy))));

        public AdInfo AdInfo
        {
            get
            {
                return _AdInfo;
            }
            set
            {
                SetProperty(ref _AdInfo, value);
            }
        }

        public bool IsAdLoading
        {
            get
            {
                return _IsAdLoading;
            }

            set
            {
                SetProperty(ref _IsAdLoading, value);
            }
        }

        /// <summary>
        /// Sound state is read back from the image path rather than kept in a separate flag, so it
        /// flips as soon as MusicImageSource is reassigned.
        /// </summary>
        private bool IsMusicToggled
        {
            get
            {
                return MusicImageSource == "btn_music_on.png";
            }
        }

        private bool IsSfxToggled
        {
            get
            {
                return SfxImageSource == "btn_sfx_on.png";
            }
        }

        public bool IsSoundBusy
        {
            get
            {
                return _IsSoundBusy;
            }
            set
            {
                SetProperty(ref _IsSoundBusy, value);
            }
        }

        /// <summary>
        /// Enabled only while no load is running and no ad has been stored; a failed load leaves
        /// AdInfo null, so the next OnNavigatingTo tries again.
        /// </summary>
        public Command LoadAdCommand => _LoadAdCommand ?? (_LoadAdCommand = new Command((async obj => await ExecuteLoadAd(obj)), (obj => !IsAdLoading && AdInfo == null)));

        public string MusicImageSource
        {
            get
            {
                return _MusicImageSource;
            }
            set
            {
                SetProperty(ref _MusicImageSource, value);
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                SetProperty(ref _Name, value);
            }
        }

        public Command PageCommand => _NavigationCommand ?? (_NavigationCommand = new Command((async obj => await ExecuteNavigationCommand(obj)), (obj => !IsBusy)));

        public string SfxImageSource
        {
            get
            {
                return _SfxImageSource;
            }
            set
            {
                SetProperty(ref _SfxImageSource, value);
            }
        }

        /// <summary>
        /// Guards on IsSoundBusy rather than IsBusy, so the sound toggles stay usable while a
        /// navigation or an ad click is in progress.
        /// </summary>
        public Command ToggleSoundCommand => _ToggleSoundCommand ?? (_ToggleSoundCommand = new Command((obj => ExecuteToggleSoundCommand(obj)), (obj => !IsSoundBusy)));

        #endregion Public Access Components

        #region Overriden Methods

        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
        }

        #endregion Overriden Methods

        #region INavigationAware Implementation

        public void OnNavigatingFrom(Xamarin.Forms.Page nextView)
        {

        }

        public void OnNavigatingTo(Xamarin.Forms.Page previousView)
        {
            // Re-reads the cached toggles each time the page is shown so the buttons match changes
            // made elsewhere, then asks for an ad if CanExecute allows one.
            SetAudioButtonImages();
            if (LoadAdCommand != null)
            {
                if (LoadAdCommand.CanExecute(null))
                {
                    LoadAdCommand.Execute(null);
                }
            }
            
        }

        #endregion INavigationAware Implementation

        #region Public Constructors

        public MainPageViewModel()
        {
            // Images are set before the greeting; an authenticated state with a null User produces
            // "Hello !".
            SetAudioButtonImages();

            if (IsAuthenticated)
            {
                var _First = User != null ? User.Profile["first"] : "";
                Name = string.Format("Hello {0}!", _First);
            }
        }

        #endregion Public Constructors

        #region Authentication

        protected override void OnAuthenticationChanged()
        {
            // A session counts only when ValidateUser also passes; any failure clears the greeting
            // and sends the user to the login page through App.Instance.
            if (IsAuthenticated && ValidateUser())
            {
                // Stores empty instead of null for a missing first name, so the profile entry and
                // the greeting agree.
                if (String.IsNullOrEmpty(User.Profile["first"]))
                    User.Profile["first"] = String.Empty;

                Name = string.Format("Hello {0}!", User.Profile["first"]);
            }
            else
            {
                Name = string.Empty;
                App.Instance.PushLoginPageAndPopEntriesPage();
            }
        }

        /// <summary>
        /// Checks that the stored user record is well formed: Activated, Guest and IsAdmin are each
        /// 0 or 1, Activation is empty, Games and Id are not negative, Email passes IsValidEmail,
        /// and each date string is either empty or accepted by DateTime.TryParse. pOut only
        /// receives those parses and is never read.
        /// </summary>
        private bool ValidateUser()
        {
            DateTime pOut;
            return (User != null && (User.Activated == 1 || User.Activated == 0) && string.IsNullOrEmpty(User.Activation) &&
                IsValidEmail(User.Email) && User.Games >= 0 && (User.Guest == 1 || User.Guest == 0) && User.Id >= 0 &&
                (User.IsAdmin == 1 || User.IsAdmin == 0) && (String.IsNullOrEmpty(User.LastUpdated) || DateTime.TryParse(User.LastUpdated, out pOut)) &&
                (String.IsNullOrEmpty(User.LastVisit) || DateTime.TryParse(User.LastVisit, out pOut)) && (String.IsNullOrEmpty(User.PasswordChanged) ||
                DateTime.TryParse(User.PasswordChanged, out pOut)) && (String.IsNullOrEmpty(User.PasswordExpiry) || DateTime.TryParse(User.PasswordExpiry, out pOut)) &&
                (String.IsNullOrEmpty(User.Registered) || DateTime.TryParse(User.Registered, out pOut)));
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch (Exception e)
            {
                App.Log("IsValidEmail", email + " is invalid", e, true, MobilePriority.Error);
                return false;
            }
        }

        #endregion Authentication

        #region Private Methods

        /// <summary>
        /// Reads both toggles from the cache, treating a value that was never saved as on, sets the
        /// button images, and dispatches the states on the same Monitor events that
        /// ExecuteToggleSoundCommand uses.
        /// </summary>
        private void SetAudioButtonImages()
        {
            var _CachingService = Resolver.Resolve<ICachingService>();
            var _IsMusicToggled = _CachingService.Get("MusicToggle", true);
            var _IsSfxToggled = _CachingService.Get("SfxToggle", true);
            MusicImageSource = _IsMusicToggled ? "btn_music_on.png" : "btn_music_off.png";
            SfxImageSource = _IsSfxToggled ? "btn_sfx_on.png" : "btn_sfx_off.png";
            Monitor<object>.getInstance().dispatch("onMusicToggledFromFormsPage", new object[] { _IsMusicToggled });
            Monitor<object>.getInstance().dispatch("onSoundEffectsToggled", new object[] { _IsSfxToggled });
        }

        /// <summary>
        /// Execute on ad banner button press
        /// </summary>
        /// <param name="obj"></param>
        private async Task ExecuteAdClick(object obj)
        {
            // The command is disabled before the type check, so a press with a non-AdInfo argument
            // still toggles IsBusy off and on again.
            IsBusy = true;
            AdClickCommand.ChangeCanExecute();

            if (obj != null && obj is AdInfo)
            {
                try
                {
                    var _Ad = obj as AdInfo;
                    // A missing or malformed Url throws here and lands in the catch; the log and
                    // tracking calls below run only after the link opens.
                    Device.OpenUri(new Uri(_Ad.Url));

                    var _Dict = new Dictionary<string, string>
                    {
                        { "Ad Name", _Ad.Name }
                    };

                    App.Log("AdClick", "Clicked home page advertisement", _Ad, true, MobilePriority.Info);
                    SOLRANEXApplication.TrackEvent("Banner Ad Click", _Dict);
                    // Keeps the command disabled for another half second after the link opens,
                    // before IsBusy is cleared.
                    await Task.Delay(500);
                }
                catch (Exception e)
                {
                    App.Log("AdClick", "Failed to execute ad click on home page", obj, e, false, MobilePriority.Error);
                    SOLRANEXApplication.LogException(e, "HomeViewModel.cs - ExecuteAdClick");
                }
            }
            
            IsBusy = false;
            AdClickCommand.ChangeCanExecute();
        }

        /// <summary>
        /// Load Ad on page appearing
        /// </summary>
        /// <param name="obj"></param>
        private async Task ExecuteLoadAd(object obj)
        {
            IsAdLoading = true;
            LoadAdCommand.ChangeCanExecute();
            // Key passed to the utilities service to choose which ad is fetched.
            var _Ad = "main_page_3";
            var _Utilities = Resolver.Resolve<IUtilitiesService>();

            try
            {
                var _Ads = await _Utilities.Ad(_Ad);

                // Only a non-null result is stored; exceptions from the fetch are logged and
                // swallowed, so IsAdLoading is still reset below.
                if (_Ads != null)
                {
                    AdInfo = _Ads;
                }
                else
                {
                    App.Log("LoadAd", "Failed to load main page ad.", _Ad, false, MobilePriority.Error);
                }
            }
            catch (Exception e)
            {
                SOLRANEXApplication.LogException(e);
            }

            IsAdLoading = false;
            LoadAdCommand.ChangeCanExecute();
        }

        private async Task ExecuteNavigationCommand(object obj)
        {
            // A null argument returns before the busy state is touched.
            if (obj == null) return;
            IsBusy = true;
            PageCommand.ChangeCanExecute();
            // Non-string arguments skip the switch and only re-enable the command.
            if (obj is string)
            {
                switch (obj as string)
                {
                    case "BuyOnline":
                        SOLRANEXApplication.PageView("Buy Online");
                        App.Log("Navigation", "Clicked Buy Online button", true, MobilePriority.Info);
                        await Navigation.PushAsync(new BuyOnlinePage(), true);
                        break;
                    case "Menu":
                        App.Log("Navigation", "Clicked Menu button", true, MobilePriority.Info);
                        await Navigation.PushAsync(new MenuPage(), true);
                        break;
                    case "Play4Prizes":
                        SOLRANEXApplication.TrackEvent("PLAY_FOR_PRIZES");
                        // Opens code entry for a signed-in user and the login page otherwise; the
                        // PLAY_FOR_PRIZES event is tracked in both cases.
                        if (IsAuthenticated)
                        {
                            App.Log("Navigation", "Clicked Play For Prizes button to enter codes.", true, MobilePriority.Info);
                            SOLRANEXApplication.PageView("Enter Codes");
                            SOLRANEXApplication.TrackEvent("ENTER_TICKET_CODES");
                            
                            await Navigation.PushAsync(new EnterCodesPage(), true);
                        }
                        else
                        {
                            SOLRANEXApplication.PageView("Login");
                            App.Log("Navigation", "Clicked Play For Prizes button to login.", true, MobilePriority.Info);
                            await Navigation.PushAsync(new LogInPage(), true);
                        }
                        break;
                    case "TryIt":
                        App.Log("Navigation", "Clicked Play For Fun button", true, MobilePriority.Info);
                        
                        SOLRANEXApplication.TrackEvent("PLAY_FOR_FUN");
                        SOLRANEXApplication.TrackEvent("FunGame", new Dictionary<string, string>() { { "Page", "HomePage" } });

                        // The game page's own command starts the fun round when it allows it; the
                        // main page is then popped without animation, uncovering the page beneath
                        // it on the stack.
                        if (App.Instance.GamePage.RequestFunGameCommand != null && App.Instance.GamePage.RequestFunGameCommand.CanExecute("Fun"))
                        {
                            App.Instance.GamePage.RequestFunGameCommand.Execute("Fun");
                        }

                        await Navigation.PopAsync(false);
                        break;
                    default:
                        throw new NotImplementedException("Navigation Command for " + (obj as string) + " has not been implemented");
                }
            }

            IsBusy = false;
            PageCommand.ChangeCanExecute();
        }

        private void ExecuteToggleSoundCommand(object obj)
        {
            // A null argument returns before IsSoundBusy is set; non-string arguments set and
            // clear it without changing anything.
            if (obj == null) return;
            IsSoundBusy = true;
            ToggleSoundCommand.ChangeCanExecute();

            if (obj is string)
            {
                var _CachingService = Resolver.Resolve<ICachingService>();
                var _Value = obj as string;

                switch (_Value)
                {
                    case "Music":
                        // Flips the image first so IsMusicToggled already reports the new state
                        // for the lines below; e.g. from btn_music_on.png the image becomes
                        // btn_music_off.png, IsMusicToggled turns false, and false is cached,
                        // applied to the background music, logged and dispatched.
                        MusicImageSource = IsMusicToggled ? "btn_music_off.png" : "btn_music_on.png";
                        _CachingService.Set<bool>("MusicToggle", IsMusicToggled);
                        App.Instance.SetBackgroundMusic(IsMusicToggled);
                        App.Log("Settings", "Toggled Music.", new Dictionary<string, string>() { { "Toggled", IsMusicToggled ? "On" : "Off" } }, true, MobilePriority.Info);
                        SOLRANEXApplication.TrackEvent("Toggle Music", new Dictionary<string, string>() { { "Toggled", IsMusicToggled ? "On" : "Off" } });
                        Monitor<object>.getInstance().dispatch("onMusicToggledFromFormsPage", new object[] { IsMusicToggled });
                        break;

                    case "Sfx":
                        // Same order as Music: the flipped image decides the cached, logged and
                        // dispatched value. There is no App call for sound effects; the change
                        // travels only through the cache and the Monitor event.
                        SfxImageSource = IsSfxToggled ? "btn_sfx_off.png" : "btn_sfx_on.png";
                        _CachingService.Set<bool>("SfxToggle", IsSfxToggled);
                        App.Log("Settings", "Toggled Sfx.", new Dictionary<string, string>() { { "Toggled", IsSfxToggled ? "On" : "Off" } }, true, MobilePriority.Info);
                        SOLRANEXApplication.TrackEvent("Toggle Sfx", new Dictionary<string, string>() { { "Toggled", IsSfxToggled ? "On" : "Off" } });
                        Monitor<object>.getInstance().dispatch("onSoundEffectsToggled", new object[] { IsSfxToggled });
                        break;
                    default:
                        throw new NotImplementedException("Toggle Sound for " + (obj as string) + " has not been implemented");
                }
            }



            IsSoundBusy = false;
            ToggleSoundCommand.ChangeCanExecute();
        }

        #endregion Private Methods
    }
}
