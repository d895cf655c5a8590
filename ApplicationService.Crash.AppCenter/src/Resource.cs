/*
 * Holds Android resource identifier classes whose static constructors refresh their ID values
 * through the runtime resource ID manager before first use.
 */
#pragma warning disable 1591

namespace ApplicationService.Crash.AppCenter
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public Resource()
		{
		}

		public partial class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute()
			{
			}
		}
	}
}
#pragma warning restore 1591
