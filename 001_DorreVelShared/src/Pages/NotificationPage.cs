using DorreVel.Shared.ViewModels.NotificationViewModels;
using Rg.Plugins.Popup.Pages;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using Xamarin.Forms;

namespace DorreVel.Shared.Pages
{
    /// <summary>
    /// Session popup with a title, a message and OK. With a lifetime it is the session warning, whose
    /// OK (or the end of the lifetime) closes it and keeps the session alive; without one it is the
    /// logged-out notice, whose OK closes it.
    /// </summary>
    public class NotificationPage : PopupPage
    {
        public NotificationPage(string title, string message) : this(title, message, new SessionEndNotificationViewModel())
        {
        }

        public NotificationPage(string title, string message, double lifeTime) : this(title, message, new SessionWarningNotificationViewModel(lifeTime))
        {
        }

        private NotificationPage(string title, string message, NotificationViewModel viewModel)
        {
            BindingContext = viewModel;

            var okButton = new ExButton
            {
                CommandParameter = "Ok",
                Style = AppConfig.MenuButtonStyle,
                Text = " OK "
            };
            okButton.SetBinding(Button.CommandProperty, nameof(NotificationViewModel.Command));

            Content = new Frame
            {
                BackgroundColor = AppConfig.BackgroundColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = AppConfig.DefaultPadding,
                Padding = AppConfig.DefaultPadding,
                Content = new StackLayout
                {
                    Children =
                    {
                        new ExLabel { Text = title, Style = AppConfig.TextBoldStyle, HorizontalTextAlignment = TextAlignment.Center },
                        new Label { Text = message, Style = AppConfig.TextNormalStyle, HorizontalTextAlignment = TextAlignment.Center },
                        okButton
                    }
                }
            };
        }
    }
}
