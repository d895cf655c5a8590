#pragma warning disable 1591

// The ids of the head's own resources that its code names and the designer pieces lack, numbered after
// theirs in each type (the layouts after those of 012, app_name as the support chat library numbers it); the
// resources ship under src/Resources/.
namespace TalreRen.Forms.Droid
{
	public partial class Resource
	{
		public partial class Color
		{
			// aapt resource value: 0x7f0603c8
			public const int XamarinFormsMaterialDarkFullScreenBackground = 2131100616;

			// aapt resource value: 0x7f0603c9
			public const int XamarinFormsMaterialLightFullScreenBackground = 2131100617;
		}

		public partial class Layout
		{
			// aapt resource value: 0x7f0c0009
			public const int Tabbar = 2131492873;

			// aapt resource value: 0x7f0c000a
			public const int Toolbar = 2131492874;
		}

		public partial class String
		{
			// aapt resource value: 0x7f11001c
			public const int app_name = 2131820572;

			// aapt resource value: 0x7f11018e
			public const int file_provider_authority = 2131820942;
		}

		public partial class Style
		{
			// aapt resource value: 0x7f120000
			public const int AppDarkTheme = 2131886080;

			// aapt resource value: 0x7f120001
			public const int AppLightTheme = 2131886081;

			// aapt resource value: 0x7f120002
			public const int XamarinFormsMaterialDarkTheme = 2131886082;

			// aapt resource value: 0x7f120003
			public const int XamarinFormsMaterialLightTheme = 2131886083;
		}
	}
}
#pragma warning restore 1591
