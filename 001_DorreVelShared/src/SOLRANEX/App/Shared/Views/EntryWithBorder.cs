/*
 * An entry with extra border settings, whose drawing is left to a platform renderer.
 */
using SOLRANEX.Forms.Controls;
using Xamarin.Forms;

namespace SOLRANEX.App.Shared.Views
{
    /// <summary>
    /// Entry whose Android renderer draws a border, in BorderErrorColor while IsBorderErrorVisible.
    /// </summary>
    public class EntryWithBorder : ExEntry
    {
        /// <summary>
        /// Only IsBorderErrorVisible is bindable (default false), so only it can follow a view
        /// model. The other three are plain properties set once.
        /// </summary>
        public static readonly BindableProperty IsBorderErrorVisibleProperty =
            BindableProperty.Create(nameof(IsBorderErrorVisible), typeof(bool), typeof(EntryWithBorder), false);

        public bool IsBorderErrorVisible
        {
            get => (bool)GetValue(IsBorderErrorVisibleProperty);
            set => SetValue(IsBorderErrorVisibleProperty, value);
        }

        public Color BorderErrorColor { get; set; }

        public string FormatMask { get; set; }

        public bool ShouldReactToTextChanges { get; set; }
    }
}
