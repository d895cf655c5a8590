/*
 * Checks that assigning a view model to the issue edit page makes it the binding context and binds
 * the save command to a footer button. The view model is built only from stubs, plus the recording
 * logger and immediate scheduler used across these tests.
 */
using System.Linq;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.ViewModel.Issue;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class IssueEditPageTests
    {
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        [Fact]
        public void TheIssueEditPageBindsItsViewModel()
        {
            AppTests.StartApp();
            var viewModel = new IssueEditViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                S<INavigationService>(), S<IDialogService>(), S<IDialogConfigurationFactory>(), S<IIssueEditViewModelDelegate>(),
                S<IIssueEditViewModelComputationDelegate>(), S<IIssueNFCTagMappingDelegate>(), S<IIssueQRCodeMappingDelegate>());

            var page = new IssueEditContentPage { ViewModel = viewModel };

            Assert.Same(viewModel, page.BindingContext);
            // Child 1 of the footer container is taken as the save button; reordering the footer's
            // XAML children changes which button this checks.
            Assert.Same(viewModel.SaveCommand, ((Button)((StackLayout)page.FindByName("FooterButtonsContainer")).Children[1]).Command);
        }
    }
}
