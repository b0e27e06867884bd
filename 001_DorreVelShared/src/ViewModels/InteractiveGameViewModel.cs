/*
 * Sets up the shared screen geometry for an interactive game, fetches a fun or prize game, and
 * hands display and navigation to subclasses. The constructor measures the device display, fills
 * the static ScreenConfig, and derives DesignResolution from it. It starts LoadingCount at 1. A
 * request command raises LoadingCount, clears InteractiveGame, and awaits a service. It then
 * lowers the count and, on success, stores the game and runs ShowGameCommand if that command can
 * execute. The show, replay and update commands are enabled only while LoadingCount is 0 and a
 * game is present. Their bodies, the view-created handler and the scene are abstract.
 */
using System;
using System.Threading.Tasks;
using SOLRANEX.Core;
using SOLRANEX.Core.Services;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Device;
using SOLRANEX.Core.Services.EnterTracking;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Core.Services.Game.InteractiveGames;
using SOLRANEX.Core.Services.InstantWin;
using Xamarin.Forms;
using SOLRANEX.Forms;
using SOLRANEX.Forms.MVVM.ViewModels;
using Resolver = SOLRANEX.Core.IOC.Resolver;
using DorreVel.Shared.Services.Cashword;
using SOLRANEX.Forms.Behaviors;
using CocosSharp;
using DorreVel.Shared.Pages;
using SOLRANEX.Core.Services.Application;
using Ang = CocosSharp;
using System.Collections.Generic;
using SOLRANEX.Core.Services.Sound;

namespace DorreVel.Shared.ViewModels
{
    public abstract class InteractiveGameViewModel : NavigationAwareViewModel
    {
        /// <summary>
        /// Records which request ran last; subclasses read it through _Mode.
        /// </summary>
        public enum MODE { 
            FUN,
            PRIZE,
        };

        private Command _BackCommand;
        private Size _DesignResolution;
        private double _DimensionSize;
        private Command _ExitCommand;
        private Command _AccHistoryCommand;
        private InteractiveGame _InteractiveGame;
        private int _LoadingCount;
        private bool _IsPortrait;
        private Command _RequestFunGameCommand;
        private Command _RequestPrizeGameCommand;
        private Command _ShowGameCommand;
        private Command _ReplayGameCommand;
        private Command _UpdateGameCommand;
        private EventHandler<EventArgs> _ViewCreated;

        /// <summary>
        /// Starts as FUN in the constructor and is overwritten at the start of each request, even
        /// one that later fails.
        /// </summary>
        protected MODE _Mode { get; set; }

        protected bool _ViewCreatedDone = false;

        public InteractiveGameViewModel(double dimensionSize, bool isPortrait)
        {
            // The handler is exposed as a bindable property so the view can raise it; the subclass
            // implements HandleViewCreated.
            ViewCreated = new EventHandler<EventArgs>(HandleViewCreated);
            DimensionSize = dimensionSize;
            IsPortrait = isPortrait;

            // ScreenConfig is static, so each new instance overwrites the geometry seen by all
            // game code.
            var deviceServ = Resolver.Resolve<IDeviceService>();
            double width = deviceServ.Display.Width;
            double height = deviceServ.Display.Height;
            // AspectRatio may be clamped below, while FullAspectRatio keeps the raw display ratio
            // for computing the full canvas.
            ScreenConfig.AspectRatio = width / height;
            ScreenConfig.FullAspectRatio = ScreenConfig.AspectRatio;

            // Portrait fixes the width. With DimensionSize 640 on a 1080x1920 display, the ratio
            // is 0.5625, Height is 640 / 0.5625 = 1137.78, and there is no offset.
            if (IsPortrait)
            {
                ScreenConfig.Width = DimensionSize;
                ScreenConfig.Height = ScreenConfig.Width / ScreenConfig.AspectRatio;
                ScreenConfig.FullWidth = ScreenConfig.Width;
                ScreenConfig.FullHeight = ScreenConfig.Height;
                ScreenConfig.ScreenOffset = 0;

                // On displays wider than the portrait cap, the design area is narrowed to the cap
                // and the extra width becomes ScreenOffset. If the cap were 0.6 on a 1536x2048
                // display (0.75), Height = 1066.67, FullWidth = 800 and ScreenOffset = 160.
                if (ScreenConfig.AspectRatio > ScreenConfig.MaxPortraitAspectRatio)
                {
                    ScreenConfig.AspectRatio = ScreenConfig.MaxPortraitAspectRatio;
                    ScreenConfig.Height = ScreenConfig.Width / ScreenConfig.AspectRatio;
                    ScreenConfig.FullHeight = ScreenConfig.Height;
                    ScreenConfig.FullWidth = ScreenConfig.Height * ScreenConfig.FullAspectRatio;
                    ScreenConfig.ScreenOffset = ScreenConfig.FullWidth - ScreenConfig.Width;
                }
            }
            else
            {
                // Landscape fixes the height and derives the width from the display ratio.
                ScreenConfig.Height = DimensionSize;
                ScreenConfig.Width = ScreenConfig.Height * ScreenConfig.AspectRatio;
                ScreenConfig.FullWidth = ScreenConfig.Width;
                ScreenConfig.FullHeight = ScreenConfig.Height;
                ScreenConfig.ScreenOffset = 0;

                // On displays narrower than the landscape minimum, the width is widened to the
                // minimum and the extra height becomes ScreenOffset. If the minimum were 1.5 with
                // height 640 on a 2048x1536 display (1.333), Width = 960, FullHeight = 720 and
                // ScreenOffset = 80.
                if (ScreenConfig.AspectRatio < ScreenConfig.MinLandscapeAspectRatio)
                {
                    ScreenConfig.AspectRatio = ScreenConfig.MinLandscapeAspectRatio;
                    ScreenConfig.Width = ScreenConfig.Height * ScreenConfig.AspectRatio;
                    ScreenConfig.FullWidth = ScreenConfig.Width;
                    ScreenConfig.FullHeight = ScreenConfig.Width / ScreenConfig.FullAspectRatio;
                    ScreenConfig.ScreenOffset = ScreenConfig.FullHeight - ScreenConfig.Height;
                }
            }

            // The int casts truncate, so a full height of 1137.78 becomes 1137.
            DesignResolution = new Size((int)ScreenConfig.FullWidth, (int)ScreenConfig.FullHeight);

            // Starting at 1 makes IsLoading true, so every command guarded by IsLoading stays
            // disabled until something calls DecrementLoadingCount.
            LoadingCount = 1;
            ShowGameCommand.ChangeCanExecute();

            _Mode = MODE.FUN;
        }

        /// <summary>
        /// Static, so one game view is shared by every instance of every subclass.
        /// </summary>
        public static CCGameView MainGameView { get; protected set; }
        public Command BackCommand => _BackCommand ?? (_BackCommand = new Command((() => ExecuteBackCommand()), (() => !this.IsLoading)));
        public Size DesignResolution
        {
            get => _DesignResolution;
            set => SetProperty(ref _DesignResolution, value);
        }

        public double DimensionSize
        {
            get => _DimensionSize;
            private set => SetProperty(ref _DimensionSize, value);
        }

        public Command ExitCommand => _ExitCommand ?? (_ExitCommand = new Command((() => ExecuteExitCommand()), (() => !this.IsLoading)));
        public Command AccHistoryCommand => _AccHistoryCommand ?? (_AccHistoryCommand = new Command((() => ExecuteAccHistoryCommand()), (() => !this.IsLoading)));
        /// <summary>
        /// A counter rather than a flag, so overlapping operations keep IsLoading true until the
        /// last one finishes.
        /// </summary>
        public int LoadingCount
        {
            get => _LoadingCount;
            protected set => SetProperty(ref _LoadingCount, value, changedCallback: OnLoadingCountChanged);
        }

        /// <summary>
        /// Increments and decrements must be paired. Command CanExecute results are only re-read
        /// when ChangeCanExecute is called, so changing the count alone does not refresh bound
        /// buttons.
        /// </summary>
        public void DecrementLoadingCount()
        {
            this.LoadingCount--;
        }

        public void IncrementLoadingCount()
        {
            this.LoadingCount++;
        }

        public bool IsPortrait
        {
            get => _IsPortrait;
            private set => SetProperty(ref _IsPortrait, value);
        }

        public InteractiveGame InteractiveGame
        {
            get => _InteractiveGame;
            set => SetProperty(ref _InteractiveGame, value);
        }

        /// <summary>
        /// These two commands have no CanExecute predicate, so they run even while loading.
        /// </summary>
        public Command RequestFunGameCommand => _RequestFunGameCommand ?? (_RequestFunGameCommand = new Command(async (obj) => await ExecuteFunRequestGameCommand(obj)));
        public Command RequestPrizeGameCommand => _RequestPrizeGameCommand ?? (_RequestPrizeGameCommand = new Command(async (obj) => await ExecutePrizeRequestGameCommand(obj)));

        public Command ShowGameCommand => _ShowGameCommand ?? (_ShowGameCommand = new Command((() => ExecuteShowGameCommand()), CanExecuteShowGameCommand));

        public Command ReplayGameCommand => _ReplayGameCommand ?? (_ReplayGameCommand = new Command((() => ExecuteReplayGameCommand()), CanExecuteReplayGameCommand));
        public Command UpdateGameCommand => _UpdateGameCommand ?? (_UpdateGameCommand = new Command(async (obj) => await ExecuteUpdateGameCommand(obj), CanExecuteUpdateGameCommand));
        public EventHandler<EventArgs> ViewCreated
        {
            get => _ViewCreated;
            set => SetProperty(ref _ViewCreated, value);
        }
        #region Private Helper Methods

        /// <summary>
        /// All three predicates match: no loading in progress and a game already fetched.
        /// </summary>
        private bool CanExecuteShowGameCommand()
        {
            return !this.IsLoading && this.InteractiveGame != null;
        }

        private bool CanExecuteReplayGameCommand()
        {
            return !this.IsLoading && this.InteractiveGame != null;
        }

        private bool CanExecuteUpdateGameCommand(object obj)
        {
            return !this.IsLoading && this.InteractiveGame != null;
        }

        /// <summary>
        /// Fetches a fun game and then shows it, or on failure alerts and returns to the home page.
        /// </summary>
        private async Task ExecuteFunRequestGameCommand(object obj)
        {
            _Mode = MODE.FUN;
            this.LoadingCount++;
            // Clearing the game first makes ShowGameCommand report false while the request is in
            // flight.
            this.InteractiveGame = null;
            this.ShowGameCommand.ChangeCanExecute();

            // The game name and id list are fixed here; the result carries the InteractiveGame in
            // Data.
            var apiResult = await Resolver.Resolve<IGamesService>()?.GetFunGame("cashword", new List<string>{ "204" });

            this.LoadingCount--;
            ShowGameCommand.ChangeCanExecute();
            if (apiResult != null && apiResult.Success)
            {
                this.InteractiveGame = apiResult.Data;

                // CanExecute needs LoadingCount back to 0 overall. If the constructor's initial 1
                // has not been decremented by then, the game is stored but not shown.
                if (ShowGameCommand != null && ShowGameCommand.CanExecute(null))
                {
                    ShowGameCommand.Execute(null);
                }
            }
            else
            {
                string title = "Error";
                string message = "We're currently having difficulties connecting to the server. Please try again.";
                // UI work is marshalled to the main thread. Navigation waits for the alert to
                // close, and an exception from the push is logged.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.Current.MainPage.DisplayAlert(title, message, "Close");
                    try
                    {
                        await App.Current.MainPage.Navigation.PushAsync(App.Instance.HomePage, false);
                    }
                    catch (Exception ex)
                    {
                        SOLRANEXApplication.LogException(ex);
                    }
                });
            }
        }
        /// <summary>
        /// Loads a prize game by an id taken from the command parameter.
        /// </summary>
        private async Task ExecutePrizeRequestGameCommand(object obj)
        {
            _Mode = MODE.PRIZE;
            this.LoadingCount++;
            this.InteractiveGame = null;
            int Id = -1;
            ApiResult<InteractiveGame> apiResult = null;
            // The parameter is parsed from its string form. A non-numeric value leaves apiResult
            // null, which falls into the error branch.
            if (int.TryParse(obj.ToString(), out Id))
            {
                apiResult = await Resolver.Resolve<ICashwordService>()?.GetGame(Id);
            }

            this.LoadingCount--;
            if (apiResult != null && apiResult.Success)
            {
                this.InteractiveGame = apiResult.Data;

                if (ShowGameCommand != null && ShowGameCommand.CanExecute(null))
                {
                    ShowGameCommand.Execute(null);
                }
            }
            else
            {
                string title = "Error";
                string message = "We're currently having difficulties connecting to the server. Please try again.";
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.Current.MainPage.DisplayAlert(title, message, "Close");               
                    // Here navigation uses this view model's Navigation, and any exception from
                    // the push is not caught.
                    await this.Navigation.PushAsync(App.Instance.HomePage, false);
                });
            }
        }

        private void OnLoadingCountChanged()
        {
            // IsLoading is derived only from the count, so setting it directly elsewhere is
            // overwritten on the next count change.
            this.IsLoading = LoadingCount > 0;
        }

        #endregion Private Helper Methods


        #region Command Executors
        protected abstract void ExecuteBackCommand();
        protected abstract void ExecuteExitCommand();
        protected abstract void ExecuteAccHistoryCommand();

        protected abstract void ExecuteShowGameCommand();

        protected abstract Task ExecuteReplayGameCommand();

        /// <summary>
        /// Receives the parameter passed to UpdateGameCommand.
        /// </summary>
        protected abstract Task ExecuteUpdateGameCommand(object skipped);

        #endregion Command Executors
        /// <summary>
        /// Wired to ViewCreated in the constructor.
        /// </summary>
        protected abstract void HandleViewCreated(object sender, EventArgs e);

        /// <summary>
        /// Supplies the scene that the game view runs.
        /// </summary>
        public abstract CCScene InitScene();
    }
}
