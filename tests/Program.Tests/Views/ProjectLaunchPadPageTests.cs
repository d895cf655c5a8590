/*
 * Tests that the project launch pad page, built from one feature group holding one feature item,
 * shows the item's title and runs its command when its tile is tapped. It checks this for both
 * list and grid layouts. The group provider stub supplies the group, and the launch pad view model
 * receives it through its delegate. A page activator then binds the page to that view model before
 * the test walks the page's views.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.User;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Manager;
using Presentation.Icon;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using ReactiveUI;
using TalreRen.Forms.Resource.Theme;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class ProjectLaunchPadPageTests
    {
        /// <summary>
        /// Shorthand for a stub's object, used for the services these tests never call.
        /// </summary>
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        /// <summary>
        /// Runs once per layout, so the same tile lookup and tap must work for both list and grid
        /// groups.
        /// </summary>
        [Theory]
        [InlineData(FeatureGroupDisplayType.List)]
        [InlineData(FeatureGroupDisplayType.Grid)]
        public void TheLaunchPadShowsItsFeaturesAndATapRunsOne(FeatureGroupDisplayType displayType)
        {
            AppTests.StartApp();
            var ran = 0;
            // The feature command only counts its runs, so the tap can be checked by that count.
            var item = new FeatureItemViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                "Forms", MaterialDesignIconsHelper.FromCode("mdi-file"), ReactiveCommand.Create(() => { ran++; }));
            var group = new FeatureGroupViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(), "Project",
                MaterialDesignIconsHelper.FromCode("mdi-folder"), new ReadOnlyObservableCollection<BaseFeatureItemViewModel>(new ObservableCollection<BaseFeatureItemViewModel> { item }), displayType);
            // ObserveFeatureGroups emits the one group once and then completes, so the provider
            // reports a fixed list.
            var groups = Stub<IProjectLaunchPadFeatureGroupProvider>.Create().Returns("ObserveFeatureGroups", Observable.Return<IEnumerable<FeatureGroupViewModel>>(new[] { group }));
            // The project factory returns null and the version factory returns a fixed string;
            // neither value is checked here.
            var viewModel = new ProjectLaunchPadViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(), S<INavigationService>(),
                S<IProjectManager>(), user => new UserViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                    S<IUserService>(), user, S<IUserManager>(), S<IDialogService>(), S<INavigationService>(), () => null), project => null,
                new ProjectLaunchPadViewModelDelegate(groups.Object, S<IProjectLaunchPadInformativeMessageProvider>(), S<IProjectLaunchPadShortcutProvider>()),
                () => "1.0", S<IUser>(), S<IProject>());
            var activator = new XamarinPageViewActivator<ProjectLaunchPadViewModel, ProjectLaunchPadContentPage>(() => new ProjectLaunchPadContentPage(), ActivationStrategy.ReuseInstances);

            ((IViewActivator<ProjectLaunchPadViewModel>)activator).Activate(viewModel);

            // Collects every view under the page so the title and the tile can be found however
            // deeply the layout nests them.
            var views = ((IElementController)activator.Page).Descendants().OfType<View>().ToList();
            Assert.Contains(views, v => v is Label label && label.Text == "Forms");
            // The tile is the one view whose touch effect carries the item's command; Single fails
            // if no view or more than one view does.
            var tile = views.Single(v => TouchEffect.GetCommand(v) == item.FeatureCommand);
            tile.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(tile);
            // A count of one shows the tap ran the command exactly once, with the immediate
            // schedulers letting it finish before the assert.
            Assert.Equal(1, ran);
            // Disposed here: a view model's finalizer would deactivate it on the finalizer thread, under bindings Forms has let go.
            foreach (var disposable in new System.IDisposable[] { item, group, viewModel })
                disposable.Dispose();
        }
    }
}
