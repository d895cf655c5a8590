/*
 * Activates the passcode page with its view model through the Xamarin page activator, the way the
 * app does. The test checks that text typed into the page's only MaterialEntry reaches the view
 * model's Passcode. The view model gets a recording logger and an immediate scheduler, with stubs
 * for its other services.
 */
using System.Linq;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Business.Contract.Service.Authentication;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Authentication;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.View.Authentication;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.Views
{
    /// <summary>
    /// Shares the InputPopupTests collection, so it takes turns with the other tests that use
    /// Forms' process-wide application.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class AuthenticationPasscodePageTests
    {
        /// <summary>
        /// Short helper that returns a fresh stub object for each service parameter.
        /// </summary>
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        [Fact]
        public void ThePasscodeTypedInThePageReachesItsViewModel()
        {
            AppTests.StartApp();
            // A Label template is placed under that resource key before the page is created.
            Application.Current.Resources["CommandSucceededButtonDataTemplate"] = new DataTemplate(typeof(Label));
            var viewModel = new AuthenticationPasscodeViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), S<IEventTracker>(), S<IErrorTracker>(),
                S<IConstantProvider>(), S<INavigationService>(), S<IAuthenticationService>(), S<ISnackbarMessageService>(), S<ISnackbarMessageConfigurationFactory>());
            var activator = new XamarinPageViewActivator<AuthenticationPasscodeViewModel, AuthenticationPasscodeContentPage>(() => new AuthenticationPasscodeContentPage(), ActivationStrategy.ReuseInstances);

            ((IViewActivator<AuthenticationPasscodeViewModel>)activator).Activate(viewModel);

            ((IElementController)activator.Page).Descendants().OfType<MaterialEntry>().Single().Text = "123456";
            Assert.Equal("123456", viewModel.Passcode);
            // The view model is disposed at the end of the test.
            viewModel.Dispose();
        }
    }
}
