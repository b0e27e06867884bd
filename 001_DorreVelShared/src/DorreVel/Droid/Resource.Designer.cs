#pragma warning disable 1591

namespace DorreVel.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.1.111")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		private Resource() {
		}
		
		public partial class Layout {
			
			// The layouts in Resources/layout.
			public const int Tabbar = 2131427328;
			
			public const int Toolbar = 2131427329;
			
			private Layout() {
			}
		}
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}

#pragma warning restore 1591
