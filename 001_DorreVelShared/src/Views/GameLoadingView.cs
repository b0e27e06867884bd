/*
 * Builds a full-size loading screen in code: a background image stretched over the whole area,
 * with a centered column of logo, spinning activity indicator and a bold "Starting game..."
 * caption on top. Nothing changes after construction, so the view only ever shows this fixed
 * content.
 */
using Xamarin.Forms;

using SOLRANEX.Forms.Controls;

namespace DorreVel.Shared.Views
{
    public class GameLoadingView : ContentView
    {
        #region Controls

        private ActivityIndicator _ActivityIndicator;
        private StackLayout _ContentLayout;
        private Image _ImageBackground;
        private Image _ImageLogo;
        private ExLabel _LabelLoading;
        private Grid _OverlayLayout;

        #endregion

        #region Constructors

        public GameLoadingView()
        {
            BackgroundColor = Color.Transparent;

            _ActivityIndicator = new ActivityIndicator()
            {
                Color = Color.White,
                IsRunning = true
            };

            // Aspect.Fill stretches the background to the grid's full size without keeping its
            // proportions, so no bars appear on screens of other shapes.
            _ImageBackground = new Image()
            {
                Aspect = Aspect.Fill,
                Source = "Underwater_Background"
            };

            _ImageLogo = new Image()
            {
                Aspect = Aspect.AspectFit,
                Margin = 25,
                Source = "cashword_logo.png"
            };

            _LabelLoading = new ExLabel()
            {
                Text = "Starting game...",
                TextColor = Color.White,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // Both children go into the grid's single default cell, so the content layout added
            // later is drawn on top of the background image. InputTransparent here and on the
            // stack means neither layout takes touches.
            _OverlayLayout = new Grid()
            {
                InputTransparent = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // CenterAndExpand keeps the logo, spinner and caption grouped in the middle instead of
            // stretched across the screen.
            _ContentLayout = new StackLayout()
            {
                Children =
                {
                    _ImageLogo,
                    _ActivityIndicator,
                    _LabelLoading
                },
                InputTransparent = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // The background must be added first so that it sits beneath the content.
            _OverlayLayout.Children.Add(_ImageBackground);
            _OverlayLayout.Children.Add(_ContentLayout);

            Content = _OverlayLayout;
        }

        #endregion
    }
}
