using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms;

namespace __XamlGeneratedCode__
{
	[XamlFilePath ("Resource/Fonts.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	public  class __Type1f48ce259ec144eeb30e47fd2f638b96
		: global::Xamarin.Forms.ResourceDictionary
	{
		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		public __Type1f48ce259ec144eeb30e47fd2f638b96 ()
		{
			InitializeComponent ();
		}

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent ()
		{
			if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
				if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor (new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
					AssemblyName = typeof(__Type1f48ce259ec144eeb30e47fd2f638b96).GetTypeInfo ().Assembly.GetName (),
					ResourcePath = "Resource/Fonts.xaml",
					Instance = this,
				})) {
					__InitComponentRuntime ();
					return;
				}
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider (GetType ()) != null) {
				__InitComponentRuntime ();
				return;
			}
			var __o_gtko_p0 = new global::Xamarin.Forms.On ();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__o_gtko_p0, new global::System.Uri ("Resource/Fonts.xaml;assembly=TalreRen.Forms", global::System.UriKind.RelativeOrAbsolute), 8, 10);
			var __o_gtko_p1 = new global::Xamarin.Forms.On ();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__o_gtko_p1, new global::System.Uri ("Resource/Fonts.xaml;assembly=TalreRen.Forms", global::System.UriKind.RelativeOrAbsolute), 9, 10);
			var __o_gtko_p2 = new global::Xamarin.Forms.OnPlatform<string> ();
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__o_gtko_p2, new global::System.Uri ("Resource/Fonts.xaml;assembly=TalreRen.Forms", global::System.UriKind.RelativeOrAbsolute), 7, 6);
			var __resourcez_gtko_p0 = this;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__resourcez_gtko_p0, new global::System.Uri ("Resource/Fonts.xaml;assembly=TalreRen.Forms", global::System.UriKind.RelativeOrAbsolute), 3, 2);
			var __ns_gtko_p0 = new global::Xamarin.Forms.Internals.NameScope ();
			__o_gtko_p0.Platform = new global::System.Collections.Generic.List<string> {
				"iOS"
			};
			__o_gtko_p0.Value = "Helvetica";
			__o_gtko_p2.Platforms.Add (__o_gtko_p0);
			__o_gtko_p1.Platform = new global::System.Collections.Generic.List<string>{ "Android" };
			__o_gtko_p1.Value = "sans-serif";
			__o_gtko_p2.Platforms.Add (__o_gtko_p1);
			__resourcez_gtko_p0.Add ("MaterialTextInputPlacehodlerFontFamily", __o_gtko_p2);
		}

		void __InitComponentRuntime ()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(__Type1f48ce259ec144eeb30e47fd2f638b96));
		}
	}
}
