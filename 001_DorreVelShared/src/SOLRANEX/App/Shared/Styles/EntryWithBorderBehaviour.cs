using Xamarin.Forms;

namespace SOLRANEX.App.Shared.Styles
{
    /// <summary>
    /// Attached to the entry-code field of EnterCodesPage; the page's own handlers do the work.
    /// </summary>
    public class EntryWithBorderBehaviour : Behavior<Entry>
    {
    }
}
