/*
 * Builds the camera page's content from its XAML at runtime, then looks up four named elements and
 * stores them in fields so the rest of the partial class can reach them. The XAML must be loaded
 * before any lookup runs.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Implementation.ApplicationService.Media
{
	using System;
	using System.Reactive;
	using System.Reactive.Disposables;
	using global::ApplicationService.Contract.Media;
	using global::ApplicationService.Xamarin.Forms.Media;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using View.Base;
	using Xamarin.CommunityToolkit.UI.Views;
	using ReactiveUI;
	using ReactiveUI.Fody.Helpers;


	public partial class CameraServiceContentPage :
		BaseContentPage<CameraServiceViewModel>,
		ICameraService,
		IServiceProvider<ICameraService>
	{
		void __InitComponentRuntime()
		{
			// This parses the XAML tied to this type and fills in the page. The name lookups below
			// depend on it because the named elements only exist once it has run.
			this.LoadFromXaml(typeof(CameraServiceContentPage));

			// Each string must match an x:Name in the loaded XAML, and the type argument must
			// match that element's type.
			This_CameraServiceContentPage = Xamarin.Forms.NameScopeExtensions.FindByName<BaseContentPage<CameraServiceViewModel>>((global::Xamarin.Forms.Element)this, "This_CameraServiceContentPage");
			AbsoluteLayout = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.AbsoluteLayout>((global::Xamarin.Forms.Element)this, "AbsoluteLayout");
			ControlsContainer = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>((global::Xamarin.Forms.Element)this, "ControlsContainer");
			FloatingCancelButtonContainer = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView>((global::Xamarin.Forms.Element)this, "FloatingCancelButtonContainer");
		}
	}
}
