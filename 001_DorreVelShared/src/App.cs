/*
 * Runs the app's root object: the constructor starts App Center analytics and crash reporting,
 * stacks the home page above the crossword game page, starts background music and subscribes to
 * every API response from the games service. Each response that carries a signed-in session
 * re-arms one static one-shot timer, which shows a warning popup before expiry or a timeout once
 * expiry has passed; a response without a session after a timer was set ends the session. Instance
 * points at the last App constructed, and the navigation helpers push and pop pages around the
 * game page at the root. Lifecycle overrides pass events on to the session and mobile services,
 * the music player and the game page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CocosSharp;
using Microsoft.AppCenter;
using DorreVel.Shared.Services.Mobile;
using DorreVel.Shared.Pages;
using DorreVel.Shared.ViewModels;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Core.Services.Game.InteractiveGames;
using SOLRANEX.Core.Services.Support;
using SOLRANEX.Core.Services.User;
using SOLRANEX.Forms;
using SOLRANEX.Forms.Android.Services.Sound;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.MVVM.Output;
using SOLRANEX.Forms.MVVM.Pages;
using SOLRANEX.Games.Crossword;
using SOLRANEX.Games.Grid;
using SOLRANEX.Games.Monitor;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;

namespace DorreVel.Shared
{
	public class App : SOLRANEXApplication
	{
		#region Assets/Fonts/Media


		#endregion

		#region Locations
		#endregion

		#region Private members


		public static bool _AssetsLoaded = false;
		/// <summary>
		/// Set at the end of the constructor and returned by Instance, so the most recently
		/// constructed App wins.
		/// </summary>
		private static App _Current;

		public Renderers.Games.Crossword.CrosswordGamePage GamePage;
		public MainPage HomePage;
		private ExNavigationPage _NavigationPage;

		private IMobileService MobileService;
		/// <summary>
		/// Expiry time from the latest session response, compared with local DateTime.Now; it stays
		/// DateTime.MinValue until the first session arrives.
		/// </summary>
		private DateTime sessionExpire;
		/// <summary>
		/// Static, so every App instance shares it; it is created with period -1 and so fires only
		/// once per arming.
		/// </summary>
		private static Timer KeepAliveTimer;
		/// <summary>
		/// Holds the warning popup on screen so that a fresh session response can dismiss it before
		/// re-arming the timer.
		/// </summary>
		private Rg.Plugins.Popup.Pages.PopupPage warningPopup;

		public ReadOnlyCollection<string> ValidGameNumbers { get; private set; }
		public Dictionary<int, InteractiveGame> GameTypes { get; set; }

		#endregion
		#region Constructors
		public App()
		{
			AppCenter.Start("ios={Your iOS App Secret};android={Your Android App Secret};uwp={Your App Secret}",
			typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

			GameTypes = new Dictionary<int, InteractiveGame>();
			ValidGameNumbers = new List<string>().AsReadOnly();

			Monitor<object>.getInstance().Subscribe(Audio.GameAudioService.Instance);

			GamePage = new Renderers.Games.Crossword.CrosswordGamePage();
			HomePage = new MainPage();

			// The game page becomes the navigation root and the home page sits above it, so
			// popping to root reveals the game.
			_NavigationPage = new ExNavigationPage(GamePage);
			_NavigationPage.PushAsync(HomePage,false);

			MainPage = _NavigationPage;
			_Current = this;

			Resolver.IsRegistered<IMobileService>();

			// MusicPlayer must exist before ToggleBackgroundMusic, which also reads HomePage's
			// binding context, so HomePage must be built first.
			SetupMusicPlayer();
			ToggleBackgroundMusic();
			((AApiService)Resolver.Resolve<IGamesService>()).ApiResponseRecieved += ApiResonseSuccess;
			MobileService = Resolver.Resolve<IMobileService>();

			// MobileService is assigned just above because the handler logs through it.
			AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

		}
		public void ApiResonseSuccess(object sender, ApiResponse e)
		 {
			 if (e.Session != null)
			 {
				 if (e.Session.UserId != null)
				 {
					 // Milliseconds until the warning, which is ExpireNotification seconds before
					 // expiry. Expiry in 10 minutes with ExpireNotification 60 gives 540000; a
					 // warning time already passed gives 0, so it shows at once.
					 int d = Math.Max(0, (int)(e.Session.ExpiresAt.Subtract(new TimeSpan(0, 0, e.Session.ExpireNotification)) - DateTime.Now).TotalMilliseconds);
					 sessionExpire = e.Session.ExpiresAt;
					 
					 if (KeepAliveTimer == null){
						 // The first signed-in response creates the timer with due time d.
						 KeepAliveTimer = new Timer(ShowSessionNotification, null, d, -1);
					 }else{
						 // A later response re-arms the existing timer and first pops the top
						 // popup, taken to be the warning, so a stale warning does not outlive the
						 // extended session.
						 if (warningPopup != null){
							 if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0){
								 Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
							 }
							 warningPopup = null;
						 }
						 KeepAliveTimer.Change(d, -1);
					 }
				 }else{
					 KeepAliveTimer?.Dispose();
					 KeepAliveTimer = null;
				 }
			 }else if (KeepAliveTimer != null){
				 // Cleared at once: every App made in this process hears the shared event, and
				 // one lapse must time out once.
				 ClearKeepAliveTimer();
				 Device.BeginInvokeOnMainThread(async () =>
				 {
					 Instance.ShowSessionTimeOut();
				 });
			 }
		 }

		/// <summary>
		/// Runs on a timer thread and marshals to the UI thread, then checks the expiry again: if
		/// the expiry has already passed, for example when d was clamped to 0, it goes straight to
		/// the timeout.
		/// </summary>
		private static void ShowSessionNotification(object state)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (Instance.sessionExpire > DateTime.Now){
					Instance.ShowSessionWarning();
				}else{
					Instance.ShowSessionTimeOut();
				}
			});
		}
		/// <summary>
		/// Passes the seconds still left to the popup; a warning fired on schedule with
		/// ExpireNotification 60 gets about 60.
		/// </summary>
		public async void ShowSessionWarning()
		{
			double result = (sessionExpire - DateTime.Now).TotalSeconds;
			warningPopup = new Pages.NotificationPage("Warning", "Your session is almost over. Press OK to extend your session.", result);
			await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(warningPopup);
		}
		/// <summary>
		/// Drops the warning reference and the timer first, so nothing fires again, then resets
		/// navigation, shows the notice and signs the user out.
		/// </summary>
		public async void ShowSessionTimeOut()
		{
			warningPopup = null;
			ClearKeepAliveTimer();
			ReturnToHomePage();
			var popup = new Pages.NotificationPage("Logged Out", "Your session timed out. You will need to log in again.");
			await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
			await Resolver.Resolve<IUserService>()?.UnAuthenticate(true);
		}
		#endregion
		#region Getters/Setters
		public static App Instance
		{
			get { return _Current; }
		}

		/// <summary>
		/// True before any session response, because sessionExpire still holds DateTime.MinValue.
		/// </summary>
		public bool IsExpired
		{
			get { return DateTime.Now > sessionExpire; }
		}

		public SoundService MusicPlayer { get; private set; }
		#endregion
		#region Methods
		/// <summary>
		/// With only the game page in the stack, it tells the game page that the session ended.
		/// Otherwise it pops down to two pages: a count of 4 pops twice (4 &gt; 2, then 3 &gt; 2)
		/// and stops at 2. The pops are queued without awaiting.
		/// </summary>
		public void ReturnToHomePage()
		{
			if (_NavigationPage.Navigation.NavigationStack.Count == 1){
				GamePage.OnSessionEnd();
			}else{
				for (int i = 2, count = _NavigationPage.Navigation.NavigationStack.Count; count > i; count--){
					_NavigationPage.PopAsync();
				}
			}
		}

		public void ErrorReset()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				await _NavigationPage.PushAsync(HomePage, false);
			});
		}

		/// <summary>
		/// Pushes a new code-entry page and then inserts HomePage beneath it, so going back from
		/// entry lands on home. Errors are logged because nothing awaits this UI-thread lambda.
		/// </summary>
		public void onGamePageReset()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				var EntryPage = new EnterCodesPage();
				try{
					await _NavigationPage.PushAsync(EntryPage, false);
					_NavigationPage.Navigation.InsertPageBefore(HomePage, EntryPage);
				}catch (Exception e){
					SOLRANEXApplication.LogException(e);
				}
			});
		}

		/// <summary>
		/// Fetches the unplayed "cashword" games. When any exist, it asks the game page to load the
		/// oldest and pops to the root to show it; otherwise it falls back to code entry.
		/// </summary>
		public async void onGamePagePlayNextPrizeGame()
		{
			var games = await Resolver.Resolve<IGamesService>().Unplayed("cashword");
			if (games != null && games.Success && games.Data.Count > 0 )
			{
				var id = games.Data?.Oldest;
				if (Instance.GamePage.RequestPrizeGameCommand != null && Instance.GamePage.RequestPrizeGameCommand.CanExecute(id)){
					Instance.GamePage.RequestPrizeGameCommand.Execute(id);
				}
				await _NavigationPage.Navigation.PopToRootAsync(false);
			}else{
				onGamePageReset();
			}
		}

		public void onGamePageBack()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				await _NavigationPage.PushAsync(HomePage, false);
			});
		}

		private void SetupMusicPlayer()
		{
			MusicPlayer = new SoundService();
		}
		/// <summary>
		/// Reads rather than flips the state: music plays only when the home page's music icon
		/// equals AppConfig.MusicOn.
		/// </summary>
		public void ToggleBackgroundMusic()
		{
			SetBackgroundMusic(HomePage.BindingContext.As<MainPageViewModel>().MusicImageSource == AppConfig.MusicOn);
		}
		/// <summary>
		/// The first start loads the looping track and sets the volume to 0.2; once CurrentFile is
		/// set, later starts just call Play.
		/// </summary>
		public async Task SetBackgroundMusic(bool isOn)
		{
			if (isOn){
				if (MusicPlayer.CurrentFile == null){
					await MusicPlayer.PlayAsync("background_music.mp3", true);
					MusicPlayer.Volume = 0.2f;
				}else{
					MusicPlayer.Play();
				}
			}else{
				MusicPlayer.Pause();
			}
		}
		/// <summary>
		/// Acts only when the current page is the code-entry page, and leaves the stack as game
		/// page, home page, login page.
		/// </summary>
		public async void PushLoginPageAndPopEntriesPage()
		{
			if(MainPage.Navigation.NavigationStack.Count > 0 && (Current.MainPage as NavigationPage).CurrentPage.GetType() == typeof(EnterCodesPage))
			{
				await MainPage.Navigation.PopToRootAsync();
				await _NavigationPage.PushAsync(HomePage, false);	
				await Instance.MainPage.Navigation.PushAsync(new LogInPage(), false);
			}
		}

		public void onAccountHistoryPageBack()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				await _NavigationPage.PushAsync(new AccountHistoryPage(), false);
			});
		}
		#endregion
		#region Overrides

		/// <summary>
		/// The &amp;&amp; checks short-circuit, so a resume before the resolver is set does nothing
		/// instead of throwing.
		/// </summary>
		protected override void OnResume()
		{
			// Handle when your app resumes
			if (Resolver.IsSet && Resolver.IsRegistered<ISessionService>()){
				Resolver.Resolve<ISessionService>()?.KeepAlive();
			}

			if (Resolver.IsSet && Resolver.IsRegistered<IMobileService>()){
				Resolver.Resolve<IMobileService>().OnResume();
			}

			Instance.ToggleBackgroundMusic();
			GamePage.OnResume();
		}

		protected override void OnSleep()
		{
			// Handle when your app sleeps

			if (Resolver.IsSet && Resolver.IsRegistered<IMobileService>()){
				Resolver.Resolve<IMobileService>().OnSleep();
			}

			Instance.SetBackgroundMusic(false);
			GamePage.OnSleep();
		}

		protected override void OnStart()
		{
			// Handle when your app starts
			if (Resolver.IsSet && Resolver.IsRegistered<ISessionService>()) {
				Resolver.Resolve<ISessionService>()?.KeepAlive();
			}

			if (Resolver.IsSet && Resolver.IsRegistered<IMobileService>())
			{
				var service = Resolver.Resolve<IMobileService>();

				// The last entry is read before service.OnStart(). A Fatal entry, which
				// CurrentDomainOnUnhandledException writes, leads to the prompt to send a report.
				var last = service.FetchLast();

				service.OnStart();

				if (last != null && last.Priority == MobilePriority.Fatal){
					Device.BeginInvokeOnMainThread(async () =>
					{
						if (await Current.MainPage.DisplayAlert("Error", "The application recorded a crash during your last use. Would you like to send a report to help us track and resolve the issue?", "Send", "Cancel"))
						{
							await service.Sync();
						}
					});
				}
			}

			GamePage.OnStart();
		}

		/// <summary>
		/// Only Exception objects are logged, at Fatal priority, which is the priority OnStart
		/// looks for on the next launch.
		/// </summary>
		private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
		{
			if (unhandledExceptionEventArgs.ExceptionObject is Exception e){
				 MobileService.Log("UnhandledException", e.Message, null, e.ToString(), false, MobilePriority.Fatal);
			}
		}

		#endregion

		#region Statics
		/// <summary>
		/// Each Log overload returns false when the resolver is unset or IMobileService is not
		/// registered; otherwise it returns the service's own result.
		/// </summary>
		public static bool Log(string eventKey, string details, bool status = false, MobilePriority priority = MobilePriority.Debug)
		{
			return (Resolver.IsSet && Resolver.IsRegistered<IMobileService>() && Resolver.Resolve<IMobileService>().Log(eventKey, details, status, priority));
		}

		public static bool Log(string eventKey, string details, object data, bool status = false, MobilePriority priority = MobilePriority.Debug)
		{
			return (Resolver.IsSet && Resolver.IsRegistered<IMobileService>() && Resolver.Resolve<IMobileService>().Log(eventKey, details, data ,status, priority));
		}

		public static bool Log(string eventKey, string details, Exception exception, bool status = false, MobilePriority priority = MobilePriority.Debug)
		{
			return (Resolver.IsSet && Resolver.IsRegistered<IMobileService>() && Resolver.Resolve<IMobileService>().Log(eventKey, details, exception, status, priority));
		}

		public static bool Log(string eventKey, string details, object data, Exception exception, bool status = false, MobilePriority priority = MobilePriority.Debug)
		{
			return (Resolver.IsSet && Resolver.IsRegistered<IMobileService>() && Resolver.Resolve<IMobileService>().Log(eventKey, details, data, exception, status, priority));
		}

		public static bool Log(string eventKey, string details, object data, string exception, bool status = false, MobilePriority priority = MobilePriority.Debug)
		{
			return (Resolver.IsSet && Resolver.IsRegistered<IMobileService>() && Resolver.Resolve<IMobileService>().Log(eventKey, details, data, exception, status, priority));
		}
		/// <summary>
		/// Can be called more than once; nulling the field tells ApiResonseSuccess that no session
		/// timer is running.
		/// </summary>
		public static void ClearKeepAliveTimer(){
			if (KeepAliveTimer != null){
				KeepAliveTimer.Dispose();
				KeepAliveTimer = null;
			}
		}
		#endregion
	}
}
