using Autofac;
using Presentation.ViewModel.Project.LaunchPad;
using TalreRen.Forms.View.Base;
using System.Reactive.Disposables;
using Xamanimation;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;

namespace TalreRen.Forms.View.Project.LaunchPad {
  public partial class ProjectLaunchPadContentPage
    : BaseContentPage<ProjectLaunchPadViewModel> {

    /// <summary>
    /// Parameterless so the page can be created from XAML or by type; the view model is supplied
    /// through BaseContentPage rather than passed in here.
    /// </summary>
    public ProjectLaunchPadContentPage() {
      // Must run first: it builds the controls declared in the XAML file, and any code touching
      // them before this call would find them unset.
      InitializeComponent();
      // The messages and feature groups the XAML lists take the templates the pieces build.
      BindableLayout.SetItemTemplate(InformativeMessageContainer, CreateInformativeMessageTemplate());
      BindableLayout.SetItemTemplate(FeatureGroupContainer, new DataTemplate(CreateFeatureGroupView));
    }

    /// <summary>
    /// The user's view model (the current team shown at the top) is active while the page is.
    /// </summary>
    protected override void InitUi(CompositeDisposable disposables) {
      base.InitUi(disposables);
      ViewModel.UserViewModel.Activator.Activate().DisposeWith(disposables);
    }
  }
}
