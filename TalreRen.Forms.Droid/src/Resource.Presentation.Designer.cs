#pragma warning disable 1591

// The ids the head's memory monitoring service names under the shared Presentation resources' namespace: the
// app's name (the head's own string) and the notification icon (nothing draws it here).
namespace Presentation.Resources
{
	public partial class Resource
	{
		public partial class Drawable
		{
			// aapt resource value: 0x7f0801c0
			public const int ic_talreren_notification = 2131231168;
		}

		public partial class String
		{
			// aapt resource value: 0x7f11001c
			public const int app_name = global::TalreRen.Forms.Droid.Resource.String.app_name;
		}
	}
}
#pragma warning restore 1591
