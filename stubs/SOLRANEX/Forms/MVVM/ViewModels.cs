// Replaces the maker's framework (SOLRANEX.Forms): the MVVM bases. View models notify property
// changes, navigate through the app's main page, hear when their page appears, when it is
// navigated to or from, and when the user signs in or out.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.User;
using Xamarin.Forms;

namespace SOLRANEX.Forms.MVVM
{
	/// <summary>
	/// Called by ExNavigationPage when a push or pop shows or hides the page bound to this.
	/// </summary>
	public interface INavigationAware
	{
		void OnNavigatingFrom(Page nextView);

		void OnNavigatingTo(Page previousView);
	}
}

namespace SOLRANEX.Forms.MVVM.ViewModels
{
	/// <summary>
	/// Navigation as a view model sees it.
	/// </summary>
	public interface IViewModelNavigation
	{
		Task PushAsync(Page page, bool animated = true);

		Task PopAsync(bool animated = true);

		Task PopToRootAsync(bool animated = true);

		Task PopModalAsync(bool animated = true);

		void InsertPageBefore(Page page, Page before);

		/// <summary>
		/// Takes the page bound to the view model off the stack.
		/// </summary>
		Task RemoveAsync(ViewModel viewModel);
	}

	public abstract class ViewModel : INotifyPropertyChanged
	{
		private bool _IsBusy;
		private bool _IsLoading;
		private string _Title;
		private IViewModelNavigation _Navigation;

		public event PropertyChangedEventHandler PropertyChanged;

		public bool IsBusy
		{
			get => _IsBusy;
			set => SetProperty(ref _IsBusy, value);
		}

		public bool IsLoading
		{
			get => _IsLoading;
			set => SetProperty(ref _IsLoading, value);
		}

		public string Title
		{
			get => _Title;
			set => SetProperty(ref _Title, value);
		}

		public IViewModelNavigation Navigation => _Navigation ?? (_Navigation = new MainPageNavigation());

		/// <summary>
		/// Called by ExPage each time its page appears.
		/// </summary>
		public virtual void OnViewAppearing()
		{
		}

		protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;

			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		/// <summary>
		/// changedCallback runs after the change is announced, and only when the value changed.
		/// </summary>
		protected bool SetProperty<T>(ref T field, T value, Action changedCallback, [CallerMemberName] string propertyName = null)
		{
			if (!SetProperty(ref field, value, propertyName))
				return false;

			changedCallback?.Invoke();
			return true;
		}

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// The app keeps every page on its main navigation page, so view models navigate there.
		/// </summary>
		private class MainPageNavigation : IViewModelNavigation
		{
			private static INavigation Inner => Xamarin.Forms.Application.Current.MainPage.Navigation;

			public Task PushAsync(Page page, bool animated = true) => Inner.PushAsync(page, animated);

			public Task PopAsync(bool animated = true) => Inner.PopAsync(animated);

			public Task PopToRootAsync(bool animated = true) => Inner.PopToRootAsync(animated);

			public Task PopModalAsync(bool animated = true) => Inner.PopModalAsync(animated);

			public void InsertPageBefore(Page page, Page before) => Inner.InsertPageBefore(page, before);

			public Task RemoveAsync(ViewModel viewModel)
			{
				var page = Inner.NavigationStack.LastOrDefault(p => p.BindingContext == viewModel);
				if (page != null)
					Inner.RemovePage(page);
				return Task.CompletedTask;
			}
		}
	}

	public abstract class NavigationAwareViewModel : ViewModel, INavigationAware
	{
		public virtual void OnNavigatingFrom(Page nextView)
		{
		}

		public virtual void OnNavigatingTo(Page previousView)
		{
		}
	}

	/// <summary>
	/// Follows the user service: User and IsAuthenticated reflect the signed-in user, and
	/// OnAuthenticationChanged runs after each sign-in or sign-out.
	/// </summary>
	public abstract class AuthenticatedViewModel : ViewModel
	{
		private readonly IUserService _UserService;

		protected AuthenticatedViewModel()
		{
			_UserService = Resolver.Resolve<IUserService>();
			if (_UserService != null)
				_UserService.AuthenticationChanged += (sender, e) =>
				{
					OnPropertyChanged(nameof(IsAuthenticated));
					OnPropertyChanged(nameof(User));
					OnAuthenticationChanged();
				};
		}

		public bool IsAuthenticated => _UserService?.Authenticated == true;

		public User User => _UserService?.CurrentUser;

		protected virtual void OnAuthenticationChanged()
		{
		}
	}
}
