#pragma warning disable 1591

namespace ApplicationService.Support.Freshchat {
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7F140000
			public static int file_provider_paths = 2132017152;
			
			// aapt resource value: 0x7F140001
			public static int freshchat_file_provider_paths = 2132017153;
			
			// aapt resource value: 0x7F140002
			public static int image_share_filepaths = 2132017154;
			
			// aapt resource value: 0x7F140003
			public static int xamarin_essentials_fileprovider_file_paths = 2132017155;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
