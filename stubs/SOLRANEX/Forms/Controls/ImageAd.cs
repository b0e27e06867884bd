// Replaces the maker's framework (SOLRANEX.Forms): an advertisement banner. It shows its AdInfo's
// image, a spinner while loading, and runs its command with the AdInfo on a tap.
using System.Windows.Input;
using SOLRANEX.Core.Services.Utilities;
using Xamarin.Forms;

namespace SOLRANEX.Forms.Templates.Inputs
{
	public class ImageAd : ContentView
	{
		public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(AdInfo), typeof(ImageAd),
			propertyChanged: (bindable, oldValue, newValue) => ((ImageAd)bindable).OnSourceChanged(newValue as AdInfo));

		public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(ImageAd), false,
			propertyChanged: (bindable, oldValue, newValue) => ((ImageAd)bindable).OnIsLoadingChanged((bool)newValue));

		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageAd));

		private readonly Image _Image = new Image();
		private readonly ActivityIndicator _Indicator = new ActivityIndicator { IsVisible = false };

		public ImageAd()
		{
			var tap = new TapGestureRecognizer();
			tap.Tapped += (sender, e) => SendTapped();
			GestureRecognizers.Add(tap);
			Content = new Grid { Children = { _Image, _Indicator } };
		}

		public AdInfo Source
		{
			get => (AdInfo)GetValue(SourceProperty);
			set => SetValue(SourceProperty, value);
		}

		public bool IsLoading
		{
			get => (bool)GetValue(IsLoadingProperty);
			set => SetValue(IsLoadingProperty, value);
		}

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public Aspect Aspect
		{
			get => _Image.Aspect;
			set => _Image.Aspect = value;
		}

		public Color IndicatorColor
		{
			get => _Indicator.Color;
			set => _Indicator.Color = value;
		}

		private void OnSourceChanged(AdInfo ad)
		{
			_Image.Source = ad?.Image == null ? null : (ImageSource)ad.Image;
		}

		private void OnIsLoadingChanged(bool isLoading)
		{
			_Indicator.IsRunning = isLoading;
			_Indicator.IsVisible = isLoading;
		}

		/// <summary>
		/// What a tap does: runs Command with the AdInfo when it can execute.
		/// </summary>
		public void SendTapped()
		{
			if (Command != null && Command.CanExecute(Source))
				Command.Execute(Source);
		}
	}
}
