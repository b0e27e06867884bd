/*
 * Builds a password-reset request page with a logo above a white panel. The panel holds a title,
 * instructions, one email entry and Submit and Cancel buttons, all inside a scroll view wrapped by
 * a LoadingView. Every binding is by string path ("Email", "Command", "IsLoading"), so each
 * resolves against the page's BindingContext. Both buttons bind to the same Command and differ
 * only in their CommandParameter.
 */
using DorreVel.Shared.Popup;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using SOLRANEX.Forms.MVVM.Pages;
using Xamarin.Forms;

namespace DorreVel.Shared.Pages
{
    public class ForgotPasswordPage : ExPage
    {
        private ExButton _CancelBtn;

        private ExLabel _Details;

        private LoadingView _LoadingView;

        private Image _LogoImage;

        private ExButton _SubmitBtn;

        private ExLabel _Title;

        private Entry _Username;

        public ForgotPasswordPage()
        {
            Title = "Forgot Password";

            var stack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = 10
            };

            // The logo is added to the outer stack directly, outside the white panel, so it sits
            // on the page background above the form.
            _LogoImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = "logo_wooh.png"
            };
            stack.Children.Add(_LogoImage);

            _Title = new ExLabel
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = AppConfig.TextBoldStyle,
                Text = "Forgot My Password"
            };
            _Details = new ExLabel
            {
                Text = "Please enter your username or email address. You will receive a link to create a new password via email.",
                Style = AppConfig.TextNormalStyle
            };

            _Username = new Entry
            {
                Style = AppConfig.GeneralEntryStyle,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Keyboard = Keyboard.Email,
                Placeholder = "Email"
            };
            // The field is stored as _Username but bound to the Email path in TwoWay mode, so what
            // the user types is written back to that property.
            _Username.SetBinding(Entry.TextProperty, "Email", BindingMode.TwoWay);

            _SubmitBtn = new ExButton
            {
                CommandParameter = "Submit",
                Style = AppConfig.MenuButtonStyle,
                Text = " Submit "
            };
            _SubmitBtn.SetBinding(Button.CommandProperty, "Command");

            // Cancel binds to the same Command as Submit. The parameter "Back", rather than
            // "Submit", is the only thing that distinguishes the two taps when the command runs.
            _CancelBtn = new ExButton
            {
                CommandParameter = "Back",
                Style = AppConfig.MenuButtonStyle,
                Text = " Cancel "
            };
            _CancelBtn.SetBinding(Button.CommandProperty, "Command");

            // The two buttons are laid out side by side and centred, 5 units apart.
            var stackCmd = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 5,
                Children =
                {
                    _SubmitBtn,
                    _CancelBtn
                }
            };

            var innerStack = new StackLayout
            {
                Padding = AppConfig.DefaultPadding,
                Spacing = 5,
                BackgroundColor = Color.White,
                Children =
                {
                    _Title,
                    _Details,
                    _Username,
                    stackCmd
                }
            };

            stack.Children.Add(innerStack);

            var scroll = new ScrollView
            {
                Content = stack
            };

            // The LoadingView wraps the scroll view, and its IsLoading follows the context's
            // "IsLoading" property through the binding on the next line.
            _LoadingView = new LoadingView(scroll);
            _LoadingView.SetBinding(LoadingView.IsLoadingProperty, "IsLoading");

            Content = _LoadingView;
        }
    }
}
