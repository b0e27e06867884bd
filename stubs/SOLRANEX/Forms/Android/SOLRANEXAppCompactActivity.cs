// Replaces the maker's framework (SOLRANEX.Forms.Android): the base of the app's Android activity,
// the host stand-in's FormsAppCompatActivity with nothing added.
using Xamarin.Forms.Platform.Android;

namespace SOLRANEX.Forms.Android
{
	public class SOLRANEXAppCompactActivity : FormsAppCompatActivity
	{
	}
}
