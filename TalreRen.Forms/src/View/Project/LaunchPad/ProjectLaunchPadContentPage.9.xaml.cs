/*
 * Declares the project launch pad page, typing it to ProjectLaunchPadViewModel through the generic
 * base content page; the body here adds no members of its own.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;
using TalreRen.Forms.Initializer;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad
{
    // Links this partial class to its XAML markup by relative path.
    [XamlFilePath("View/Project/LaunchPad/ProjectLaunchPadContentPage.xaml")]
#pragma warning disable CS1591
    public partial class ProjectLaunchPadContentPage : Base.BaseContentPage<ProjectLaunchPadViewModel>
#pragma warning restore CS1591
    {
       
    }
}
