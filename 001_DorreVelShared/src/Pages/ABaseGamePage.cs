/*
 * Provides an abstract game page that stacks a CocosSharp game view and a loading overlay in a
 * grid. Both are driven by a CashwordGameViewModel that the constructor creates. Every command
 * property and IsLoading are one-way bindings from that view model. When IsLoading changes, the
 * overlay is shown and the game view is hidden: on Android by moving it off screen, on iOS by
 * setting its opacity to zero. The hardware back button, session end, sleep and resume are routed
 * to the bound back command or to the shared game audio service.
 */
using System;
using SOLRANEX.Forms.MVVM.Pages;
using SOLRANEX.Forms.Views;
using CocosSharp;
using CocosSharp.Forms;
using Xamarin.Forms;
using DorreVel.Shared.ViewModels.Animations;
using DorreVel.Shared.ViewModels;
using DorreVel.Shared.Views;

namespace DorreVel.Shared.Pages
{
	/// <summary>
	/// Subclasses supply the scene setup through InitializeGameScene; the IActivities members at
	/// the end let app lifecycle events reach the page.
	/// </summary>
	public abstract class ABaseGamePage : ExPage, IActivities
	{
		/// <summary>
		/// Each command property is filled only by the constructor's bindings, so it holds null
		/// until the view model provides a value.
		/// </summary>
		public static readonly BindableProperty BackCommandProperty = BindableProperty.Create(
			nameof(BackCommand), typeof(Command), typeof(ABaseGamePage), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), default(BindableProperty.BindingPropertyChangedDelegate),
			default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		public static readonly BindableProperty ExitCommandProperty = BindableProperty.Create(
			nameof(ExitCommand), typeof(Command), typeof(ABaseGamePage), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), default(BindableProperty.BindingPropertyChangedDelegate),
			default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		public static readonly BindableProperty AccHistoryCommandProperty = BindableProperty.Create(
			nameof(AccHistoryCommand), typeof(Command), typeof(ABaseGamePage), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), default(BindableProperty.BindingPropertyChangedDelegate),
			default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		/// <summary>
		/// This is the only property with a change callback, and it fires on every change of the
		/// bound value, including the first one during construction.
		/// </summary>
		public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(
			nameof(IsLoading), typeof(bool), typeof(ABaseGamePage), false, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), (bindable, oldValue, newValue) =>
			{
				((ABaseGamePage)bindable).OnIsLoadingPropertyChanged((bool)oldValue, (bool)newValue);
			}, default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		public static readonly BindableProperty ReplayGameCommandProperty = BindableProperty.Create(
			nameof(ReplayGameCommand), typeof(Command), typeof(ABaseGamePage), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), default(BindableProperty.BindingPropertyChangedDelegate),
			default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		public static readonly BindableProperty RequestFunGameCommandProperty = BindableProperty.Create(
			nameof(RequestFunGameCommand), typeof(Command), typeof(ABaseGamePage), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), default(BindableProperty.BindingPropertyChangedDelegate),
			default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		public static readonly BindableProperty RequestPrizeGameCommandProperty = BindableProperty.Create(
			nameof(RequestPrizeGameCommand), typeof(Command), typeof(ABaseGamePage), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), default(BindableProperty.BindingPropertyChangedDelegate),
			default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		public static readonly BindableProperty UpdateGameCommandProperty = BindableProperty.Create(
			nameof(UpdateGameCommand), typeof(Command), typeof(ABaseGamePage), null, BindingMode.OneWay, default(BindableProperty.ValidateValueDelegate), default(BindableProperty.BindingPropertyChangedDelegate),
			default(BindableProperty.BindingPropertyChangingDelegate), default(BindableProperty.CoerceValueDelegate));

		/// <summary>
		/// Protected so subclasses can reach the game view, for example when setting up the scene.
		/// </summary>
		protected CocosSharpView CocosSharpView;
		/// <summary>
		/// Shown and hit-testable only while loading; otherwise hidden and letting touches through.
		/// </summary>
		private DorreVel.Shared.Views.GameLoadingView _GameLoadingView;
		private Grid _Layout;

		public ABaseGamePage(double dimensionSize, bool isPortrait = true)
		{
			// Rejects zero or negative sizes by throwing before any view or binding is created.
			SOLRANEX.Core.Validation.SOLRANEXContract.Requires<Exception>(dimensionSize > 0, "dimensionSize should be > 0, is actually " + dimensionSize);

			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = Color.FromRgb(64, 164, 223);
			BackgroundImage = "Underwater_Background.png";
			// Each page instance gets its own view model, and every SetBinding below resolves
			// against it.
			BindingContext = new CashwordGameViewModel(dimensionSize, isPortrait);

			this.SetBinding<CashwordGameViewModel>(BackCommandProperty, vm => vm.BackCommand);
			this.SetBinding<CashwordGameViewModel>(ExitCommandProperty, vm => vm.ExitCommand);
			this.SetBinding<CashwordGameViewModel>(AccHistoryCommandProperty, vm => vm.AccHistoryCommand);
			this.SetBinding<CashwordGameViewModel>(ReplayGameCommandProperty, vm => vm.ReplayGameCommand);
			this.SetBinding<CashwordGameViewModel>(UpdateGameCommandProperty, vm => vm.UpdateGameCommand);
			// This binding can invoke OnIsLoadingPropertyChanged before CocosSharpView and
			// _GameLoadingView exist. That is why the handler null-checks them and why those views
			// take their initial state from IsLoading below.
			this.SetBinding<CashwordGameViewModel>(IsLoadingProperty, vm => vm.IsLoading);
			this.SetBinding<CashwordGameViewModel>(RequestFunGameCommandProperty, vm => vm.RequestFunGameCommand);
			this.SetBinding<CashwordGameViewModel>(RequestPrizeGameCommandProperty, vm => vm.RequestPrizeGameCommand);

			_Layout = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};

			CocosSharpView = new CocosSharpView
			{
				BackgroundColor = Color.Transparent,

				HorizontalOptions = LayoutOptions.FillAndExpand,
				ResolutionPolicy = CocosSharpView.ViewResolutionPolicy.ExactFit,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0.4, 0, 0.4, 0)
			};

			// The view model supplies both the value for ViewCreatedProperty and the design
			// resolution, so this page does not set either itself.
			CocosSharpView.SetBinding<CashwordGameViewModel>(CocosSharpView.ViewCreatedProperty, vm => vm.ViewCreated);
			CocosSharpView.SetBinding<CashwordGameViewModel>(CocosSharpView.DesignResolutionProperty, vm => vm.DesignResolution);

			// Initial state copies the current IsLoading, because a change callback raised before
			// this point found no overlay to update.
			_GameLoadingView = new DorreVel.Shared.Views.GameLoadingView
			{
				InputTransparent = !IsLoading,
				IsVisible = IsLoading
			};

			// Decides which children go into the grid and in what order, so the page's layering
			// depends on the platform.
			Device.OnPlatform(SetupIOS, SetupAndroid);

			// Set last, so the grid already holds its platform-specific children when it becomes
			// the page content.
			Content = _Layout;
		}

		public Command BackCommand
		{
			get => (Command)GetValue(BackCommandProperty);
			set => SetValue(BackCommandProperty, value);
		}

		public Command ExitCommand
		{
			get => (Command)GetValue(ExitCommandProperty);
			set => SetValue(ExitCommandProperty, value);
		}

		public Command AccHistoryCommand
		{
			get => (Command)GetValue(AccHistoryCommandProperty);
			set => SetValue(AccHistoryCommandProperty, value);
		}

		public Command ReplayGameCommand
		{
			get => (Command)GetValue(ReplayGameCommandProperty);
			set => SetValue(ReplayGameCommandProperty, value);
		}

		public Command UpdateGameCommand
		{
			get => (Command)GetValue(UpdateGameCommandProperty);
			set => SetValue(UpdateGameCommandProperty, value);
		}

		public bool IsLoading
		{
			get => (bool)GetValue(IsLoadingProperty);
			set => SetValue(IsLoadingProperty, value);
		}

		public Command RequestFunGameCommand
		{
			get => (Command)GetValue(RequestFunGameCommandProperty);
			set => SetValue(RequestFunGameCommandProperty, value);
		}

		public Command RequestPrizeGameCommand
		{
			get => (Command)GetValue(RequestPrizeGameCommandProperty);
			set => SetValue(RequestPrizeGameCommandProperty, value);
		}

		/// <summary>
		/// Returning true always consumes the hardware back press, so the platform never pops the
		/// page itself; leaving happens only if BackCommand is bound, can execute and navigates.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (BackCommand != null && BackCommand.CanExecute(null))
			{
				BackCommand.Execute(null);
			}

			return true;
		}

		protected abstract void InitializeGameScene(CCGameView gameView);

		/// <summary>
		/// oldValue is not used; only the new state matters for the platform hiding and the
		/// overlay.
		/// </summary>
		private void OnIsLoadingPropertyChanged(bool oldValue, bool newValue)
		{
			Device.OnPlatform(
				iOS: () => OnIsLoadingIOS(newValue),
				Android: () => OnIsLoadingAndroid(newValue));

			if (_GameLoadingView != null)
			{
				_GameLoadingView.IsVisible = newValue;
				_GameLoadingView.InputTransparent = !newValue;
			}
		}

		private void OnIsLoadingAndroid(bool isLoading)
		{
			if (CocosSharpView != null)
			{
				// Moves the view below the screen instead of hiding it; with a FullHeight of 800
				// it sits at 1300 while loading and returns to 0 afterwards.
				CocosSharpView.TranslationY = isLoading ? ScreenConfig.FullHeight + 500 : 0;
			}
		}

		private void OnIsLoadingIOS(bool isLoading)
		{
			if (CocosSharpView != null)
			{
				// Hides the game view by fading it out while it stays in place in the layout.
				CocosSharpView.Opacity = isLoading ? 0 : 1;
			}
		}

		private void SetupAndroid()
		{
			// Applies the current loading state first, because a change callback raised during
			// construction found no view to move.
			CocosSharpView.TranslationY = IsLoading ? ScreenConfig.FullHeight + 500 : 0;

			_Layout.Children.Add(new ContentView { InputTransparent = true });
			_Layout.Children.Add(_GameLoadingView);
			// Inserted at index 0 so the game view is drawn beneath the transparent ContentView
			// and the loading overlay that were added before it.
			_Layout.Children.Insert(0, CocosSharpView);
		}

		private void SetupIOS()
		{
			CocosSharpView.Opacity = IsLoading ? 0 : 1;
			_Layout.Children.Add(_GameLoadingView);
			// Added after the overlay, so on iOS the game view sits on top, and opacity alone
			// hides it while loading.
			_Layout.Children.Add(CocosSharpView);
		}

		public void OnSessionEnd()
		{
			// Ending a session behaves like a hardware back press and runs BackCommand if it can
			// execute.
			OnBackButtonPressed();
		}

		public void OnResume()
		{
			// Restores music according to the cached toggle under AppConfig.MusicToggleCacheKey,
			// undoing the forced mute from OnSleep.
			Audio.GameAudioService.Instance.onMusicToggled(Audio.GameAudioService.IsOn(AppConfig.MusicToggleCacheKey));
		}

		public void OnSleep()
		{
			Audio.GameAudioService.Instance.onMusicToggled(false);
		}

		public void OnStart()
		{
		}
	}
}
