#pragma warning disable 1591

namespace ApplicationService.Support.Freshchat {
	
	
	/// <summary>Auto generated class containing all the ids for our resource</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		public partial class Color {
			private Color() {
			}
		}
	}
}
#pragma warning restore 1591
