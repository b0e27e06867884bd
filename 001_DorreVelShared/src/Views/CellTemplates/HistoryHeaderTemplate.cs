/*
 * Draws the column titles above the history cells, using three equal-width columns that line up
 * with HistoryCellTemplate's grid. A thin black line runs beneath them as an underline.
 */
using SOLRANEX.Forms.Controls;
using Xamarin.Forms;

namespace DorreVel.Shared.Views.CellTemplates
{
    public class HistoryHeaderTemplate : ContentView
    {
        #region Fields

        private ExLabel _EntryCode;
        private ExLabel _Date;
        private ExLabel _Prize;
        private Grid _Layout;

        #endregion Fields

        #region Constructors

        public HistoryHeaderTemplate()
        {
            // Row 0 takes the remaining height for the titles, and row 1 is fixed at 2.5 units to
            // hold the underline.
            _Layout = new Grid()
            {
                Padding = 1,
                ColumnSpacing = 1,
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition(){ Width = new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition(){ Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition(){ Height = new GridLength(2.5, GridUnitType.Absolute) },
                },
            };

            // The column titles are static text with no bindings.
            _EntryCode = new ExLabel() { Style = AppConfig.TextBoldStyle, Text = "Entry Code", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

            _Date = new ExLabel() { Style = AppConfig.TextBoldStyle, Text = "Date", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

            _Prize = new ExLabel() { Style = AppConfig.TextBoldStyle, Text = "Prize", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

            _Layout.Children.Add(_EntryCode, 0, 0);
            _Layout.Children.Add(_Date, 1, 0);
            _Layout.Children.Add(_Prize, 2, 0);

            var underlineBox = new BoxView() { Color = Color.Black };
            // The span arguments are left 0, right 3, top 1, bottom 2, so the box covers all three
            // columns in the thin second row.
            _Layout.Children.Add(underlineBox, 0, 3, 1, 2);

            Content = _Layout;
        }

        #endregion Constructors
    }
}
