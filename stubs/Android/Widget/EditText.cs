// Stand-in of Android's EditText: the native view behind an Entry.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class EditText : View
    {
        public EditText(Context context) : base(context) { }
    }
}
