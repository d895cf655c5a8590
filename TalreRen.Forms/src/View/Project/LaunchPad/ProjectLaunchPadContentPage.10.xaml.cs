/*
 * Routes the launch pad page's appearing, disappearing and back-navigation hooks to its view
 * model, so the page itself holds no navigation logic.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using TalreRen.Forms.Service.Navigation;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using ReactiveUI;
using Xamanimation;
using Xamanimation.Orientation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad {
    public partial class ProjectLaunchPadContentPage : BaseContentPage<ProjectLaunchPadViewModel> {
        /// <summary>
        /// The same view model answers both appearing and disappearing notifications.
        /// </summary>
        public override IViewModelAppearingAware ViewModelAppearingAware => ViewModel;
        public override IViewModelDisappearingAware ViewModelDisappearingAware => ViewModel;

        /// <summary>
        /// Runs the view model's move-back command and converts its observable to a task, which
        /// completes when that observable completes.
        /// </summary>
        public override Task TryMoveBackAsync(NavigationParameter parameter) {
            return ViewModel.MoveBackCommand.Execute().ToTask();
        }
    }
}
