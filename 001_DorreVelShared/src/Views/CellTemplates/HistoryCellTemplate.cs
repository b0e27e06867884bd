/*
 * Renders one game-history entry as a three-column row: entry code, entry date, and a result slot.
 * Setting the bound item updates History, and OnGameHistoryDataChanged then decides which of three
 * overlapping views in the last column is shown. Command flows into both buttons through
 * OnCommandPropertyChanged, while each button gets its own CommandParameter from the entry. A
 * handler bound to Command therefore receives a prize object from the coupon button and a game id
 * from the play button.
 */
using System.Linq;
using SOLRANEX.Core.Services.Game.History;
using SOLRANEX.Forms.Controls.Buttons;
using SOLRANEX.Forms.Controls.Cells;
using SOLRANEX.Forms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DorreVel.Shared.Views.CellTemplates
{
    public class HistoryCellTemplate : ExViewCell
    {
        /// <summary>
        /// Changing Command pushes the new value into both buttons, because they were built before
        /// any Command was set.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(Command), typeof(HistoryCellTemplate), default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = (HistoryCellTemplate)bindable;
            control.OnCommandPropertyChanged((Command)oldValue, (Command)newValue);
        });

        /// <summary>
        /// The property is registered under the name of History, and its change handler rebuilds
        /// the result column.
        /// </summary>
        public static readonly BindableProperty EntryProperty = BindableProperty.Create(nameof(History), typeof(GameHistoryData), typeof(HistoryCellTemplate), default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = (HistoryCellTemplate)bindable;
            control.OnGameHistoryDataChanged((GameHistoryData)oldValue, (GameHistoryData)newValue);
        });

        #region Fields

        private SOLRANEX.Forms.Controls.Buttons.ExButton _CouponBtn;
        private Label _Date;
        private Label _EntryCode;
        private Xamarin.Forms.Grid _Layout;
        private SOLRANEX.Forms.Controls.Buttons.ExButton _PlayBtn;
        private Label _Prize;

        #endregion Fields

        #region Constructors

        public HistoryCellTemplate()
        {
            // Binding to "." makes the cell's binding context, the list item, flow into History,
            // so each item change triggers OnGameHistoryDataChanged.
            SetBinding(EntryProperty, ".");
            _Layout = new Xamarin.Forms.Grid()
            {
                Padding = 1,
                BackgroundColor = Color.White,
                ColumnSpacing = 1,
                ColumnDefinitions =
                {
                    new Xamarin.Forms.ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star) },
                    new Xamarin.Forms.ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star) },
                    new Xamarin.Forms.ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star) }
                }
            };

            // The text is bound to the item's Code path, resolved against the cell's binding
            // context.
            _EntryCode = new Label() { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, MaxLines = 1, Style = AppConfig.TextNormalStyle, VerticalTextAlignment = TextAlignment.Center };
            _EntryCode.SetBinding(Label.TextProperty, "Code");

            _Date = new Label() { FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, MaxLines = 1, Style = AppConfig.TextNormalStyle, VerticalTextAlignment = TextAlignment.Center };
            // The date is formatted as two-digit month, day and year.
            _Date.SetBinding(Label.TextProperty, "Entry.Entered", stringFormat: "{0:MM/dd/yy}");

            _Prize = new Label() { HorizontalTextAlignment = TextAlignment.Center, MaxLines = 1, Style = AppConfig.TextNormalStyle, VerticalTextAlignment = TextAlignment.Center, IsVisible = false };

            // Command is still unset at this point, so the button's real command arrives later
            // through OnCommandPropertyChanged.
            _PlayBtn = new ExButton() { Command = Command, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(ExButton)), IsVisible = false, Style = AppConfig.MenuButtonStyle, Text = " PLAY " };

            _CouponBtn = new ExButton() { Command = Command, FontSize = 13, IsVisible = false, Style = AppConfig.MenuButtonStyle, Text = " VIEW COUPON " };

            // Prize, play button and coupon button share column 2, and only visibility decides
            // which of them is seen.
            _Layout.Children.Add(_EntryCode, 0, 0);
            _Layout.Children.Add(_Date, 1, 0);
            _Layout.Children.Add(_Prize, 2, 0);
            _Layout.Children.Add(_PlayBtn, 2, 0);
            _Layout.Children.Add(_CouponBtn, 2, 0);

            View = _Layout;
        }

        #endregion Constructors

        #region Properties

        public Command Command
        {
            get { return (Command)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public GameHistoryData History
        {
            get { return (GameHistoryData)GetValue(EntryProperty); }
            set { SetValue(EntryProperty, value); }
        }

        #endregion Properties

        #region Event Handlers

        private void OnCommandPropertyChanged(Command oldValue, Command newValue)
        {
            _CouponBtn.Command = newValue;
            _PlayBtn.Command = newValue;
        }

        /// <summary>
        /// Expects a non-null value whose entry has at least one PrizeInfo item, because First
        /// throws on an empty sequence.
        /// </summary>
        private void OnGameHistoryDataChanged(GameHistoryData oldValue, GameHistoryData newValue)
        {
            // An entry counts as played once its game has an End value.
            bool played = newValue.Entry.Game.End.HasValue;
            _PlayBtn.IsVisible = !played;
            // For a played entry the prize label and coupon button start visible, and the branch
            // below hides one of them.
            _Prize.IsVisible = _CouponBtn.IsVisible = played;
            var entry = newValue.Entry;
            var prizeInfo = entry.PrizeInfo.First();
            // Both parameters are set even when a button stays hidden, so they are ready if
            // visibility changes.
            _CouponBtn.CommandParameter = prizeInfo;
            _PlayBtn.CommandParameter = entry.Game.Id;
            if (played)
            {
                // A prize with TypeId 2 shows only the coupon button. Any other type shows its
                // FullDescription as text instead.
                if (prizeInfo.TypeId != 2)
                {
                    _CouponBtn.IsVisible = false;
                    _Prize.Text = prizeInfo.FullDescription;
                }
                else
                {
                    _Prize.IsVisible = false;
                }
            }
        }

        #endregion Event Handlers
    }
}
