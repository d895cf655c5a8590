#pragma warning disable 1591
//------------------------------------------------------------------------------
// The ids of the resources this part's code names (Resource.Designer of Xamarin.Android). The ids that the
// head's designer (026) also lists keep its values; the layouts, which it does not list, have their own. The
// layouts ship in src/Resources/layout.
//------------------------------------------------------------------------------

namespace ApplicationService.Android
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Drawable
		{
			// aapt resource value: 2131231094
			public const int ic_qr_code = 2131231094;

			private Drawable()
			{
			}
		}

		public partial class Id
		{
			// aapt resource value: 2131296393
			public const int calendarModeButton = 2131296393;

			// aapt resource value: 2131296394
			public const int calendarViewContainer = 2131296394;

			// aapt resource value: 2131296395
			public const int calendarViewPicker = 2131296395;

			// aapt resource value: 2131296458
			public const int detail_fragment_container = 2131296458;

			// aapt resource value: 2131296459
			public const int dialogClearButton = 2131296459;

			// aapt resource value: 2131296460
			public const int dialogContainerLinearLayout = 2131296460;

			// aapt resource value: 2131296461
			public const int dialogMessageTextView = 2131296461;

			// aapt resource value: 2131296462
			public const int dialogSetButton = 2131296462;

			// aapt resource value: 2131296463
			public const int dialogTitleTextView = 2131296463;

			// aapt resource value: 2131296482
			public const int drawer_layout = 2131296482;

			// aapt resource value: 2131296491
			public const int editText = 2131296491;

			// aapt resource value: 2131296811
			public const int linearLayout = 2131296811;

			// aapt resource value: 2131296822
			public const int mainToolbar = 2131296822;

			// aapt resource value: 2131296826
			public const int master_fragment_container = 2131296826;

			// aapt resource value: 2131296910
			public const int numberInputDialogMaxTextView = 2131296910;

			// aapt resource value: 2131296911
			public const int numberInputDialogMinTextView = 2131296911;

			// aapt resource value: 2131296912
			public const int numberInputDialogevaluationResultTextView = 2131296912;

			// aapt resource value: 2131296954
			public const int pickerModeButtonToggleGroup = 2131296954;

			// aapt resource value: 2131296989
			public const int sKCanvasView = 2131296989;

			// aapt resource value: 2131297052
			public const int spinnerDatePicker = 2131297052;

			// aapt resource value: 2131297053
			public const int spinnerModeButton = 2131297053;

			// aapt resource value: 2131297095
			public const int textInputEditText = 2131297095;

			// aapt resource value: 2131297096
			public const int textInputLayout = 2131297096;

			// aapt resource value: 2131297101
			public const int textView = 2131297101;

			// aapt resource value: 2131297112
			public const int timePicker = 2131297112;

			// aapt resource value: 2131297118
			public const int toolBarContainer = 2131297118;

			private Id()
			{
			}
		}

		public partial class Layout
		{
			// aapt resource value: 2131492864
			public const int MasterDetail = 2131492864;

			// aapt resource value: 2131492865
			public const int app_bar_main = 2131492865;

			// aapt resource value: 2131492866
			public const int data_input_base_dialog = 2131492866;

			// aapt resource value: 2131492867
			public const int date_input_dialog = 2131492867;

			// aapt resource value: 2131492868
			public const int datetime_input_dialog = 2131492868;

			// aapt resource value: 2131492869
			public const int nfc_scanning_dialog_layout = 2131492869;

			// aapt resource value: 2131492870
			public const int number_input_dialog = 2131492870;

			// aapt resource value: 2131492871
			public const int text_input_dialog = 2131492871;

			// aapt resource value: 2131492872
			public const int time_input_dialog = 2131492872;

			private Layout()
			{
			}
		}
	}
}
#pragma warning restore 1591
