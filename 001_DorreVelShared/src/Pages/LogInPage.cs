/*
 * Builds a login screen in code: a top bar, instruction text, email and password entries, a submit
 * button and two links, stacked vertically and wrapped in a loading view. Each interactive control
 * is bound by property name to a LoginViewModel that the constructor creates as the page's
 * BindingContext. Typed text flows into Username and Password, and taps run the model's commands.
 * The password entry sits in a RelativeLayout with a SHOW button laid over its right edge, and
 * that button's click runs a trigger action. The entry's masking follows the model's HidePassword,
 * and the model's IsLoading drives the loading view.
 */
using DorreVel.Shared.Views;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using SOLRANEX.Forms.MVVM.Pages;
using Xamarin.Forms;

namespace DorreVel.Shared.Pages
{
    public class LogInPage : ExPage
    {
        /// <summary>
        /// Padding of 10 on all four sides, applied to the outer stack.
        /// </summary>
        public static readonly Thickness DefaultPadding = new Thickness(10);
        
        ExLabel _EmailLabel;
        Entry _EmailEntry;

        ExLabel _InstructionsLabel;

        StackLayout _Layout;

        LoadingView _LoadingView;

        Entry _PasswordEntry;

        RelativeLayout _PasswordLayout;
        ExLabel _PasswordLabel;
        ExButton _SubmitBtn;

        Hyperlink _ForgotPasswordBtn;
        Hyperlink _Signup;
        TopBar _TopBar;

        public LogInPage()
        {
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BackgroundColor = AppConfig.MenuBackgroundColor;
                // The context is set on the page before any control exists. Each control added
                // below inherits it once it joins the page's tree, so every name-based binding
                // resolves against this model.
                BindingContext = new ViewModels.LoginViewModel();

                //Row 0:      //Back Button and Title Bar
                _TopBar = new Views.TopBar
                {
                    Alignment = TextAlignment.Start,
                    Title = " Log In  ",
                    TitleColor = AppConfig.MenuTextColor,
                    BtnText = AppConfig.BackButtonText
                };
                // The top bar's command comes from the model's BackCommand, so back navigation is
                // decided by the view model, not by the page.
                _TopBar.SetBinding(Views.TopBar.CommandProperty, nameof(ViewModels.LoginViewModel.BackCommand));
                
                //row 1:      //Instructions   
                _InstructionsLabel = new ExLabel
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    Style = AppConfig.TextBoldStyle,
                    Text = "Log in using your Contoso Play Account to Play for Prizes."
                };

                //row 2:      //Email Address
                _EmailLabel = new ExLabel
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Style = AppConfig.TextBoldStyle,
                    Text = "Email Address"
                };

                //Row 3:      //Email Entry
                _EmailEntry = new Entry
                {
                    Keyboard = Keyboard.Email,
                    Placeholder = "Email",
                    Style = AppConfig.GeneralEntryStyle
                };
                // Entry.Text binds two-way by default, so the email field both shows and updates
                // the model's Username.
                _EmailEntry.SetBinding(Entry.TextProperty, nameof(ViewModels.LoginViewModel.Username));
                
                
                //Row 4:      //Password
                _PasswordLabel = new ExLabel
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Style = AppConfig.TextBoldStyle,
                    Text = "Password"
                };
                _PasswordEntry = new Entry
                {
                    Placeholder = "Password",
                    IsPassword = true,
                    Style = AppConfig.GeneralEntryStyle
                };

                _PasswordEntry.SetBinding(Entry.TextProperty, nameof(ViewModels.LoginViewModel.Password));
                // IsPassword starts as true, but this binding replaces it with the model's
                // HidePassword once the binding applies. Masking is therefore decided by the model
                // from then on.
                _PasswordEntry.SetBinding(Entry.IsPasswordProperty, nameof(ViewModels.LoginViewModel.HidePassword));
               
                 _ForgotPasswordBtn = new Hyperlink
                {
                    Text = "Forgot your password?",
                    HorizontalOptions = LayoutOptions.Center,
                };
                _ForgotPasswordBtn.SetBinding(Hyperlink.CommandProperty, nameof(ViewModels.LoginViewModel.ForgotCommand));

                _SubmitBtn = new ExButton
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Style = AppConfig.MenuButtonStyle,
                    Text = " LOGIN "
                };
                // A button bound to a command follows that command's CanExecute for its enabled
                // state, so the model decides when login can be tapped.
                _SubmitBtn.SetBinding( Button.CommandProperty, nameof(ViewModels.LoginViewModel.LoginCommand));

                _Signup = new Hyperlink
                {
                    CommandParameter = "Signup",
                    Text = "Not a member? SIGN UP",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                // This binding uses a string literal where the others use nameof, so renaming the
                // model's property leaves it silently unresolved. The link also passes the
                // parameter "Signup" to the command.
                _Signup.SetBinding(Hyperlink.CommandProperty, "SignUpCommand");
                
                //Show password
                var showBtn = new Button()
                {
                    Text = "SHOW",
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 80,
                    BackgroundColor = Color.Transparent,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                    TextColor = Color.Gray,
                    HorizontalOptions = LayoutOptions.End
                };
                // The trigger listens for the button's Clicked event and runs a new
                // ShowPasswordTriggerAction on each click.
                var showTrigger = new EventTrigger()
                {
                    Event = "Clicked"
                };
                showTrigger.Actions.Add(new ShowPasswordTriggerAction());
                showBtn.Triggers.Add(showTrigger);
                
                _PasswordLayout = new RelativeLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The entry is pinned at the top left of the password area, spans the parent's
                // full width and has a fixed height of 40.
                _PasswordLayout.Children.Add(_PasswordEntry,
                    Constraint.Constant(0),
                    Constraint.Constant(0),
                    Constraint.RelativeToParent(p => p.Width),
                    Constraint.Constant(40));

                // This is the SHOW button's x position, measured back from the parent's right
                // edge: 120 on iOS, 80 on Android and 0 elsewhere. For example, a 300-wide parent
                // on Android puts the button at x = 220.
                var sideOffSet = 0;

                if (Device.RuntimePlatform == "iOS")
                {
                     sideOffSet = -120;
                }
                else if (Device.RuntimePlatform == "Android" )
                {
                     sideOffSet = -80;
                }
                
                // With y at -20 and the button's requested height of 80, it spans -20 to 60, so
                // its centre lines up with the 40-high entry's centre at 20. Its width is fixed at
                // 100.
                _PasswordLayout.Children.Add(showBtn, Constraint.RelativeToParent(p => p.Width + sideOffSet),
                    Constraint.Constant(-20), Constraint.Constant(100));
            }
            // The order of Children is the top-to-bottom order on screen.
            _Layout = new StackLayout
            {
                Padding = DefaultPadding,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    _TopBar, 
                    _InstructionsLabel, 
                    _EmailLabel,
                    _EmailEntry, 
                    _PasswordLabel,
                    _PasswordLayout,
                    _SubmitBtn,
                    _ForgotPasswordBtn
                }
            };
            // The sign-up link is appended after all other children. Its EndAndExpand vertical
            // option lets it take the leftover space and sit at the bottom of the stack.
            if (Device.RuntimePlatform == "iOS")
            {
                _Layout.Children.Add(_Signup);
            }
            else
            {
               _Layout.Children.Add( _Signup);
            }
            _LoadingView = new LoadingView
            {
                Content = _Layout,
                Style = AppConfig.LoadingViewStyle
            };
            // While the model's IsLoading is true, the loading view shows its loading state over
            // the whole layout.
            _LoadingView.SetBinding(LoadingView.IsLoadingProperty, nameof(ViewModels.LoginViewModel.IsLoading));
            // The page's content is assigned last, so the page displays the loading wrapper rather
            // than the bare stack.
            Content = _LoadingView;
        }

        /// <summary>
        /// The finalizer only runs after the page is no longer reachable, and drops the field
        /// references; it leaves the views alone, as they may be finalized already. The fields not
        /// listed here keep their references.
        /// </summary>
        ~LogInPage()
        {
            _LoadingView = null;
            _Layout = null;
            _EmailEntry = null;
            _EmailLabel = null;
            _InstructionsLabel = null;
            _PasswordEntry = null;
            _PasswordLabel = null;
            _SubmitBtn = null;
            _TopBar = null;
        }
        
    }
}
