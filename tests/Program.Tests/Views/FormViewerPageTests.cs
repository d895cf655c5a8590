/*
 * Checks that the form viewer page shows an inline editor content view bound to the view model's
 * control view model when its control settings ask for the inline editor mode. The view model gets
 * one stub per service, with only the returns this path needs: the form and its template title, a
 * permission context, the control settings and a computation setup. The control view model factory
 * builds a real inline editor view model from the same logger and schedulers, while the other
 * factories return null. The page is activated, told it will be added to the stack, and sent
 * Appearing before its container is inspected.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Process;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Manager;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.AutoFill;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.FormViewer.Control.InlineEditor;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class FormViewerPageTests
    {
        private static T S<T>() where T : class => Stub<T>.Create().Object;

        [Fact]
        public void TheFormViewerPageShowsTheInlineEditorOfItsForm()
        {
            AppTests.StartApp();
            // Properties are stubbed by their getter names: the form returns a template stub, and
            // that template returns its title.
            var form = Stub<IForm>.Create().Returns("get_FormTemplate", Stub<IFormTemplate>.Create().Returns("get_Title", "Daily check").Object);
            var permissions = Stub<IConfigurableGlobalPermissionContext>.Create();
            // With returns the same context, so any chain of With calls ends at this one stub.
            permissions.Returns("With", permissions.Object);
            var log = new RecordingLogger();
            var schedulers = new ImmediateSchedulerProvider();
            var viewModel = new FormViewerViewModel(log, schedulers, S<IEventTracker>(), S<IErrorTracker>(), Stub<IFormContext>.Create().Returns("get_Form", form.Object).Object,
                S<INavigationService>(), S<IFormStatusService>(), S<IFormCommentService>(), S<IFormSubscriberService>(), S<IFormPermissionService>(),
                S<IFormPercentageCompleteService>(), S<IProcessService>(), S<IDialogService>(), S<IDialogConfigurationFactory>(),
                Stub<IPermissionContextHelper>.Create().Returns("GetCurrentContext", permissions.Object).Object,
                Stub<IFormViewerDelegate>.Create().Returns("GetControlSettings", Observable.Return(new ControlSettings(FormViewerControlMode.InlineEditor))).Object,
                Stub<IFormViewerComputationDelegate>.Create().Returns("SetupFieldComputation", Disposable.Empty).Object, S<IFormAutoFillService>(),
                S<IFormNFCTagMappingDelegate>(), S<IFormQRCodeMappingDelegate>(), S<IFormViewerErrorHandler>(), S<IUserManager>(), (o, s) => null,
                (c, m, editable, reload, history, trigger) => new InlineEditorFormViewerControlViewModel(log, schedulers, S<IEventTracker>(), S<IErrorTracker>(), c, editable, reload,
                    S<IFormService>(), S<IFormFieldService>(), history, trigger, S<IInlineEditorFormViewerDelegate>(), (i, l) => null),
                (c, o) => null, c => null, c => null, c => null, c => null, f => null, (l, p) => null, c => null);
            var activator = new XamarinPageViewActivator<FormViewerViewModel, FormViewerContentPage>(() => new FormViewerContentPage
                { InlineEditorFormViewerControlContentViewFactory = () => new InlineEditorFormViewerControlContentView() }, ActivationStrategy.ReuseInstances);

            ((IViewActivator<FormViewerViewModel>)activator).Activate(viewModel);
            var page = (FormViewerContentPage)activator.Page;
            // Drives the page lifecycle by hand, in the order a push would: first the
            // will-be-added call, then Appearing, after which the container holds the editor.
            page.OnWillBeAddedToNavigationStack();
            ((IPageController)page).SendAppearing();

            var editor = Assert.IsType<InlineEditorFormViewerControlContentView>(((ContentView)page.FindByName("ContainerView")).Content);
            Assert.Same(viewModel.FormViewerControlViewModel, editor.BindingContext);
        }
    }
}
