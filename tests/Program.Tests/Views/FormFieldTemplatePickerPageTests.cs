/*
 * Checks that the form field template picker popup, once bound and added to the navigation stack,
 * hosts the template viewer web view, and that tapping its background ends the pick without a
 * result. The form service stub yields no template infos and the factories return null. The result
 * observer is a stub that records every call it receives, so the test can check which calls
 * arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Business.Contract.Model.Form.Field;
using Business.Contract.Service.Form;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.View.UnifiedSearch.FieldData.Form;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class FormFieldTemplatePickerPageTests
    {
        [Fact]
        public void ThePickerShowsTheTemplateViewerOnTheStackAndCancelsOnABackgroundTap()
        {
            AppTests.StartApp();
            // An already completed task holding no template infos, so the picker loads an empty
            // list.
            var formService = Stub<IFormService>.Create().Returns("GetAllFormTemplateInfoAsync", Task.FromResult(Enumerable.Empty<IFormTemplateInfoAggregate>()));
            var picked = Stub<IObserver<IFormFieldTemplate>>.Create();
            var viewModel = new FormFieldTemplatePickerViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), Stub<IEventTracker>.Create().Object,
                Stub<IErrorTracker>.Create().Object, formService.Object, t => null, (t, d) => null, picked.Object, "F-1", null);
            var activator = new XamarinPageViewActivator<FormFieldTemplatePickerViewModel, FormFieldTemplatePickerPopupPage>(() => new FormFieldTemplatePickerPopupPage(), ActivationStrategy.ReuseInstances);

            ((IViewActivator<FormFieldTemplatePickerViewModel>)activator).Activate(viewModel);
            var page = (FormFieldTemplatePickerPopupPage)activator.Page;
            // Called by hand because the headless test never pushes the page; the container check
            // below relies on this step having run.
            page.OnAddedToNavigationStack();
            page.BackgroundClickCommand.Execute(null);

            Assert.IsType<FormTemplateViewerWebView>(((ContentView)page.FindByName("WebViewContainer")).Content);
            // Exactly one call, and that call is OnCompleted: no OnNext carried a template and no
            // OnError was raised, so the tap cancelled the pick.
            Assert.Equal(nameof(IObserver<IFormFieldTemplate>.OnCompleted), picked.Calls.Single().Name);
        }
    }
}
