/*
 * Shows a coupon with a prize description, a coupon number split into two parts, and instruction
 * text. Alternatively it shows an error message when the coupon is not valid. No BindingContext is
 * set here, so the paths Value, Code1, Code2 and IsValid resolve against whatever object the
 * caller assigns. IsValid drives two stacks in opposite directions. The content stack binds to it
 * directly, and the error stack binds through an inverting converter, so exactly one of them is
 * shown for a boolean value.
 */
using System;
using SOLRANEX.Forms.Controls;
using SOLRANEX.Forms.Controls.Buttons;
using SOLRANEX.Forms.MVVM.Pages;
using SOLRANEX.Forms.Templates.Forms;
using DorreVel.Shared.Views;
using Xamarin.Forms;
using DorreVel.Shared.LocalData;

namespace DorreVel.Shared.Pages
{
    public class CouponPage : ExPage
    {
        #region Fields
        private TopBar _TopBar;
        private StackLayout _Layout;
        private StackLayout _Content;
        private StackLayout _ErrorContent;
        #endregion

        #region Constructors
        public CouponPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            Style = AppConfig.GeneralPageStyle;
            _TopBar = new TopBar()
            {
                Alignment = TextAlignment.Start,
                Title = "Coupon",
                BtnText = AppConfig.BackButtonText,
                Command = new Command(async () => { await Navigation.PopAsync(); })
            };


            var prizeDescriptionLabel = new ExLabel()
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Tahoma",
                FontSize = 18,
                Text = "Prize Description:",
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.Center
            };

            var prizeDescriptionValue = new ExLabel()
            {
                FontFamily = "Tahoma",
                FontSize = 18,
                Margin = new Thickness(15, 0, 0, 0),
                Text = "Placeholder",
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.Center
            };
            // This is a literal path rather than nameof, so it depends on the bound object
            // exposing a property called Value; the Placeholder text is replaced once that binding
            // resolves.
            prizeDescriptionValue.SetBinding(Label.TextProperty, "Value");


            var couponNumberLabel = new ExLabel()
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Tahoma",
                FontSize = 18,
                Text = "Coupon Number:",
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.Center
            };

            var couponNumberValue1 = new ExLabel()
            {
                FontFamily = "Tahoma",
                FontSize = 18,
                Margin = 0,
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.End
            };
            // The coupon number is bound as two separate parts, so each part can sit in its own
            // grid column.
            couponNumberValue1.SetBinding(Label.TextProperty, nameof(WinnerInfo.Code1));

            var couponNumberValue2 = new ExLabel()
            {
                FontFamily = "Tahoma",
                FontSize = 18,
                Margin = 0,
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.End
            };
            couponNumberValue2.SetBinding(Label.TextProperty, nameof(WinnerInfo.Code2));

            // The two Auto columns size to their code parts, and the Star column takes the rest so
            // the codes stay left-aligned. The Auto first row holds the text, and the 2-unit
            // Absolute second row holds the underline.
            var couponNumberLayout = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                ColumnSpacing = 5,
                Margin = new Thickness(15, 0, 0, 0),
                RowSpacing = 1,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Absolute) }
                }
            };
            couponNumberLayout.Children.Add(couponNumberValue1, 0, 0);
            couponNumberLayout.Children.Add(couponNumberValue2, 1, 0);
            // The BoxView sits in row 1 under column 1 only, so just Code2 is underlined. The
            // retailer instruction below refers to these underlined digits.
            couponNumberLayout.Children.Add(new BoxView { Color = AppConfig.TextColor }, 1, 1);

            var disclaimerAHText = new ExLabel()
            {
                FontFamily = "Tahoma",
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span() { Text = "Retailer: ", FontAttributes= FontAttributes.Bold, FontSize = 18},
                        new Span() { Text = " Press the COUPON KEY on the home screen of your terminal, select INSTANT COUPON, manually enter the 5 underlined digits.", FontSize = 18}
                    }
                },
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.Center
            };

            var disclaimerAHText2 = new ExLabel()
            {
                FontFamily = "Tahoma",
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span() { Text = "Note:",FontAttributes= FontAttributes.Bold, FontSize = 18},
                        new Span() { Text = " For a printable version of this coupon please visit your Account History page at northfieldpuzzles.example. Instant game coupons are valid one time.", FontSize = 18}
                    }
                },
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.Center
            };

            _Content = new StackLayout()
            {
                Children =
                {
                    prizeDescriptionLabel,
                    prizeDescriptionValue,
                    couponNumberLabel,
                    couponNumberLayout,
                    disclaimerAHText,
                    disclaimerAHText2
                }
            };
            // When IsValid is true, the coupon details are shown and the error stack, bound to the
            // same path through the converter, is hidden.
            _Content.SetBinding(StackLayout.IsVisibleProperty, nameof(WinnerInfo.IsValid));

            var errorLabel = new ExLabel()
            {
                FontFamily = "Tahoma",
                FontSize = 18,
                Margin = 0,
                Text = "We are unable to retrieve your coupon.\nPlease try again later.",
                TextColor = AppConfig.TextColor,
                VerticalTextAlignment = TextAlignment.End
            };

            // IsVisible starts false, so the error stays hidden while the binding below still has
            // no source. Once a context is assigned, the binding replaces this value.
            _ErrorContent = new StackLayout()
            {
                IsVisible = false,
                Children =
                {
                    errorLabel
                }
            };
            // Binding to the same IsValid path through the inverting converter keeps this stack
            // the opposite of _Content. For example, IsValid false makes the converter return
            // true, so the error shows and the details hide.
            _ErrorContent.SetBinding(StackLayout.IsVisibleProperty, nameof(WinnerInfo.IsValid), converter: new InvertBoolenConverter());

            _Layout = new StackLayout()
            {
                Padding = AppConfig.DefaultPadding,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    _TopBar,
                    _Content,
                    _ErrorContent
                }
            };
            Content = _Layout;
        }

        /// <summary>
        /// This converter negates booleans in one direction only. It is meant for one-way bindings
        /// such as IsVisible, whose default mode never calls ConvertBack.
        /// </summary>
        public class InvertBoolenConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is bool)
                {
                    return !(bool)value;
                }

                // Any value that is not a bool, including null, passes through unchanged instead
                // of being negated.
                return value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Converting back is unsupported, so using this converter on a two-way binding
                // would throw when the target pushes a value back.
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
