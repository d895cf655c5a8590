/*
 * Checks that a file picker page, activated for a view model, binds that view model and that
 * choosing the by-date entry of its sort menu changes the view model's sorting mode. The test
 * starts the headless app and builds the view model from stubs, an immediate scheduler and an
 * empty option list. A reusing page activator then creates and binds the page, and the test runs
 * the menu item's command with the item's own parameter.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Picker.File;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.View.Picker.File;
using TalreRen.Toolkit.XF.Controls.Menu;
using MenuItem = TalreRen.Toolkit.XF.Controls.Menu.MenuItem;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class FilePickerPageTests
    {
        /// <summary>
        /// Returns the object of a fresh stub of T, for dependencies that need no configured
        /// returns.
        /// </summary>
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        [Fact]
        public void TheFilePickerPageSortsThroughItsViewModel()
        {
            AppTests.StartApp();
            var viewModel = new FilePickerViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                S<IConstantProvider>(), S<INavigationService>(), new ReadOnlyObservableCollection<IFileOptionViewModel>(new ObservableCollection<IFileOptionViewModel>()));
            // ReuseInstances lets the activator create one page and bind it to the view model
            // passed to Activate below.
            var activator = new XamarinPageViewActivator<FilePickerViewModel, FilePickerContentPage>(() => new FilePickerContentPage(), ActivationStrategy.ReuseInstances);

            ((IViewActivator<FilePickerViewModel>)activator).Activate(viewModel);

            var page = (FilePickerContentPage)activator.Page;
            Assert.Same(viewModel, page.BindingContext);
            // The path runs from the named popup to the third item of the first menu group; if the
            // menu's XAML is reordered, this index must follow or another sort entry is run.
            var byDate = (MenuItem)((MenuGroup)((MenuView)((MenuPopupPage)page.FindByName("MenuPopup")).PopupContent).MenuGroups[0])[2];
            byDate.Command.Execute(byDate.CommandParameter);
            Assert.Equal(FileSortingMode.CreatedDateAscending, viewModel.SortingMode);
        }
    }
}
