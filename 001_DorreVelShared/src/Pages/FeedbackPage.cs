/*
 * Builds a feedback form page whose controls are bound to a FeedbackPageViewModel created in the
 * constructor. The name, email, subject and message fields write into the view model, and the send
 * button invokes the view model's Command with the parameter "Submit". The form sits in a white
 * frame under a custom top bar, inside a scroll view. A LoadingView wraps that scroll view, and
 * the view model's IsLoading drives it.
 */
using System;
using Xamarin.Forms;
using SOLRANEX.Forms.Controls;
using DorreVel.Shared.ViewModels;
using SOLRANEX.Forms.Controls.Buttons;
using DorreVel.Shared.Views;
using DorreVel.Shared.Renderers.Games.Crossword;

namespace DorreVel.Shared.Pages
{
    internal class FeedbackPage : ContentPage
    {
        private TopBar _TopBar;

        public FeedbackPage()
        {
            // The system navigation bar is hidden because the TopBar below supplies the title and
            // the back button, which pops this page off the navigation stack.
            NavigationPage.SetHasNavigationBar(this, false);
            this.BackgroundColor = AppConfig.MenuBackgroundColor;
            // The view model is assigned before any control exists. The typed bindings below name
            // only property paths, and the controls pick up this context through inheritance once
            // they are placed under Content at the end of the constructor.
            BindingContext = new FeedbackPageViewModel();
            _TopBar = new TopBar
            {
                Alignment = TextAlignment.Start,
                Title = "Feedback",
                BtnText = AppConfig.BackButtonText,
                Command = new Command(async () => await Navigation.PopAsync())
            };
            var Name = new Entry
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Placeholder = "Name",
                TextColor = AppConfig.TextColor
            };
            // Name binds its background and enabled state as well as its text, and Email binds the
            // same way. The view model can therefore recolour and lock both fields together
            // through EntryBGColor and IsEnabled.
            Name.SetBinding(Entry.TextProperty, (FeedbackPageViewModel vm) => vm.Name);
            Name.SetBinding(Entry.BackgroundColorProperty, (FeedbackPageViewModel vm) => vm.EntryBGColor);
            Name.SetBinding(Entry.IsEnabledProperty, (FeedbackPageViewModel vm) => vm.IsEnabled);
            var Email = new Entry
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Keyboard = Keyboard.Email,
                Placeholder = "Email Address",
                TextColor = AppConfig.TextColor
            };
            Email.SetBinding(Entry.TextProperty, (FeedbackPageViewModel vm) => vm.Email);
            Email.SetBinding(Entry.BackgroundColorProperty, (FeedbackPageViewModel vm) => vm.EntryBGColor);
            Email.SetBinding(Entry.IsEnabledProperty, (FeedbackPageViewModel vm) => vm.IsEnabled);
            var Subject = new Entry
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Placeholder = "Subject",
                TextColor = AppConfig.TextColor
            };
            // Subject binds only its text, so it keeps the fixed light grey background and stays
            // editable whatever EntryBGColor and IsEnabled hold.
            Subject.SetBinding(Entry.TextProperty, (FeedbackPageViewModel vm) => vm.Subject);
            var Msg = new Label
            {
                Text = "Please enter your message below",
                TextColor = AppConfig.TextColor
            };
            var MessageSeparator = new BoxView
            {
                Color = AppConfig.TextColor,
                HeightRequest = 2,
                Opacity = 0.5
            };
            // A height request of 100 gives the editor a starting size, and FillAndExpand lets it
            // take any extra room in the frame's stack.
            var Message = new Editor
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                HeightRequest = 100,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = AppConfig.TextColor
            };
            Message.SetBinding(Editor.TextProperty, (FeedbackPageViewModel vm) => vm.Message);
            // When the button is tapped, the string "Submit" is passed as the parameter to the
            // view model Command bound below.
            var Submit = new ExButton
            {
                CommandParameter = "Submit",
                CTA = "Submit Feedback",
                BackgroundColor = AppConfig.TopBarColor,
                Text = " Send Feedback ",
                TextColor = Color.FromHex("FFF"),
                Style = AppConfig.MenuButtonStyle
            };
            Submit.SetBinding(Button.CommandProperty, (FeedbackPageViewModel vm) => vm.Command);
            var frame = new Frame
            {
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                Padding = AppConfig.DefaultPadding,
                BackgroundColor = Color.White,
                Content = new StackLayout
                {
                    Children =
                        {
                            Name,
                            Email,
                            Subject,
                            Msg,
                            Message,
                            Submit
                        }
                }
            };
            var stack = new StackLayout
            {
                Padding = AppConfig.DefaultPadding,
                Spacing = GameConstants.ContentSpacing,
                Children =
                {
                    _TopBar,
                    frame
                }
            };
            // The LoadingView wraps the scrolling form, and its IsLoading follows the view model's
            // IsLoading through the binding below. The opacity, colours, text and style set here
            // configure how that loading state is shown.
            var LoadingView = new LoadingView(new ScrollView{ Content = stack })
            {
                Opacity = AppConfig.LoadingOpacity,
                Color = Color.White,
                BackgroundColor = Color.Black,
                Text = "Loading . . . ",
                Style = AppConfig.LoadingViewStyle
            };
            LoadingView.SetBinding(LoadingView.IsLoadingProperty, (FeedbackPageViewModel vm) => vm.IsLoading);
            Content = LoadingView;
        }
    }
}
