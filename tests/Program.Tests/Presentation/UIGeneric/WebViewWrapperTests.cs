/*
 * Tests three things: a decorator that turns a disposed web view's failures into reports and
 * default results, the ViewModelPropertyChanged extension, and wrappers that carry view-model data
 * to page scripts as JavaScript calls and route the page's messages back. Each wrapper test builds
 * real view models over stubbed services, activates the view model, awaits the wrapper's
 * InitAsync, and then reads the script strings recorded on the stubbed web view's
 * EvaluateJavaScriptAsync calls. Page messages are simulated by pushing into Subjects the stub
 * hands out for chosen event names. Those pushes come after InitAsync, because a Subject does not
 * replay values sent before anyone subscribes.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.UI.Generic;
using Presentation.UI.Generic.Contract.ImageViewer;
using Presentation.UI.Generic.ImageViewer;
using Presentation.ViewModel.DocumentPreview;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.UI.Generic.Extension;
using ReactiveUI;
using Xunit;
using Business.Contract.Model.Form.FormStatus;
using Presentation.UI.Generic.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using IFieldHandler = Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.IFormFieldInteractionHandlerDelegate;
using FieldInteraction = Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.FormFieldInteractionType;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.HyperlinkInteractionHandler;
using Trigger = Presentation.ViewModel.FormViewer.IComputationTrigger;
using DynamicData;
using Presentation.UI.Generic.FormViewer.AutoFill.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.AutoFill;
using Presentation.ViewModel.FormViewer.AutoFill.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Business.Contract.Model.Form.Field;
using Presentation.UI.Generic.Contract.FormTemplateViewer;
using Presentation.UI.Generic.FormTemplateViewer;
using Presentation.ViewModel.FormTemplateViewer;
using Presentation.ViewModel.FormTemplateViewer.ItemViewModel;
using FileFormatType = Common.Contract.FileFormatType;
using System.Globalization;
using Business.Contract.Model.Form;
using Business.Contract.Model.Resource;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Presentation.Contract.Context;
using Presentation.Contract.Manager;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.FormViewer.History.Control.External;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.History;
using Presentation.ViewModel.FormViewer.History.Control.External;
using Business.Contract.Service.ItemHistory;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.ViewModel.LinkField;
using FormAggregatedHistoryViewModelDelegate = Presentation.Implementation.Presentation.ViewModel.FormViewer.History.FormAggregatedHistoryViewModelDelegate;
using ExternalFormHistoryControlViewModelDelegate = Presentation.Implementation.Presentation.ViewModel.FormViewer.History.Control.External.ExternalFormHistoryControlViewModelDelegate;
using Presentation.ViewModel.Resource;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.PlanViewer;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.PlanViewer.Control;

namespace Program.Tests.Presentation.UIGeneric
{
    public class WebViewWrapperTests
    {
        /// <summary>
        /// A web view whose every member fails with the same Failure exception. Some members throw
        /// at once and others return faulted tasks, so the decorator has to cover both synchronous
        /// throws and awaited faults.
        /// </summary>
        private class FailingWebView : IWebViewDelegate
        {
            /// <summary>
            /// Set before use. It is the one instance the tests later compare, by reference, with
            /// the reports' InnerException.
            /// </summary>
            public Exception Failure { get; set; }
            public IObservable<Exception> Exceptions => throw Failure;
            public IObservable<IJsMessage> JsMessages(string eventName) => throw Failure;
            public Task NavigateToAsync(Uri uri) => Task.FromException(Failure);
            public void EvaluateJavaScript(string jsScript, Action<object, ICallbackError> callback = null) => throw Failure;
            public Task<object> EvaluateJavaScriptAsync(string jsScript) => Task.FromException<object>(Failure);
            /// <summary>
            /// Unlike NavigateToAsync and EvaluateJavaScriptAsync, this throws before any task
            /// exists. The decorator therefore has to catch the call itself, not only the awaited
            /// task.
            /// </summary>
            public Task<ILocalTempFile> CreateLocalTempFileFromStreamAsync(Stream stream, Func<string> fileNameFactory = null) => throw Failure;
            public void Dispose() => throw Failure;
        }

        [Theory]
        [InlineData("gone", true)]
        [InlineData("Error: WKWebView was invalidated", false)]
        [InlineData("System.ObjectDisposedException: Cannot access a disposed object", false)]
        public async Task ADisposedWebViewIsReportedAndItsCallsGiveDefaults(string message, bool asObjectDisposed)
        {
            // Each case should count as "disposed". In the first, the exception type alone
            // decides, since the message "gone" says nothing. In the other two, an
            // InvalidOperationException is used and only its message points to an invalidated or
            // disposed object.
            var webView = new FailingWebView { Failure = asObjectDisposed ? new ObjectDisposedException(message) : new InvalidOperationException(message) };
            var reported = new List<WebViewDisposedException>();
            // The observer collects every report. The overload without it, used further down, is
            // given no place to report to.
            var decorator = new WebViewDelegateWebViewDisposedExceptionCatcherDecorator<FailingWebView>(webView, Observer.Create<WebViewDisposedException>(reported.Add));

            // The test expects both value-returning calls to give null instead of faulting once
            // the view is disposed.
            Assert.Null(await decorator.EvaluateJavaScriptAsync("initAll()"));
            Assert.Null(await decorator.CreateLocalTempFileFromStreamAsync(Stream.Null));
            await decorator.NavigateToAsync(new Uri("file:///plan.html"));
            decorator.EvaluateJavaScript("confirmMove()");
            decorator.Dispose();

            // Five calls were made, to EvaluateJavaScriptAsync,
            // CreateLocalTempFileFromStreamAsync, NavigateToAsync, EvaluateJavaScript and Dispose.
            // That gives five reports, one per swallowed failure, each wrapping the original
            // exception unchanged.
            Assert.Equal(5, reported.Count);
            Assert.All(reported, e => Assert.Same(webView.Failure, e.InnerException));
        }

        [Fact]
        public async Task OtherWebViewFailuresReachTheCaller()
        {
            // "script error" matches none of the disposed cases above, so this failure is expected
            // to pass through the decorator unchanged.
            var webView = new FailingWebView { Failure = new InvalidOperationException("script error") };
            var decorator = new WebViewDelegateWebViewDisposedExceptionCatcherDecorator<FailingWebView>(webView);

            await Assert.ThrowsAsync<InvalidOperationException>(() => decorator.EvaluateJavaScriptAsync("initAll()"));
            // JsMessages throws when called, not when subscribed, so Assert.Throws wraps the call
            // itself.
            Assert.Throws<InvalidOperationException>(() => decorator.JsMessages("PlanViewerReady"));
        }

        /// <summary>
        /// A minimal observable view model whose Title setter raises change notifications only when
        /// the value really changes.
        /// </summary>
        private class Model : ReactiveObject
        {
            private string _title;
            public string Title { get => _title; set => this.RaiseAndSetIfChanged(ref _title, value); }
        }

        /// <summary>
        /// A view whose ViewModel property also raises change notifications. The extension under
        /// test needs this to notice when the view swaps to a different model.
        /// </summary>
        private class View : ReactiveObject, IViewFor<Model>
        {
            private Model _viewModel;
            public Model ViewModel { get => _viewModel; set => this.RaiseAndSetIfChanged(ref _viewModel, value); }
            /// <summary>
            /// The untyped IViewFor member forwards to the typed property. Assigning anything other
            /// than a Model fails at the cast.
            /// </summary>
            object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (Model) value; }
        }

        [Fact]
        public void ViewModelChangesFollowTheViewsCurrentViewModel()
        {
            var first = new Model();
            var second = new Model();
            var view = new View { ViewModel = first };
            var seen = new List<Model>();

            // Disposing the subscription at the end of the block keeps later changes out of seen.
            using (view.ViewModelPropertyChanged<View, Model>().Subscribe(seen.Add))
            {
                first.Title = "a";
                view.ViewModel = second;
                // After the swap, changes on the old model must be ignored.
                first.Title = "b";
                second.Title = "c";
            }

            // The expected list traces the steps. The first entry is the model current at
            // subscription, and the second is Title "a" on first. The third is the swap to second.
            // "b" on the detached first adds nothing, and "c" on second adds the fourth.
            Assert.Equal(new[] { first, first, second, second }, seen);
        }

        [Fact]
        public async Task PanoramaControlModeIsSentToThePageScript()
        {
            // A stub that records every call made on it. The assertions below read back the
            // scripts passed to it.
            var webView = Stub<IPanoramaImageViewerWebViewDelegate>.Create();
            var viewModel = new DocumentPreviewViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), Stub<IEventTracker>.Create().Object,
                Stub<IErrorTracker>.Create().Object, Stub<INavigationService>.Create().Object, Stub<IDocumentPreviewErrorHandler>.Create().Object);
            var wrapper = new PanoramaImageViewerWebViewWrapper(new RecordingLogger(), viewModel, webView.Object);

            // Touch is expected to appear in the page script as the "orbit" control mode, and
            // Sensor as "sensor". So the enum name is not passed through as written.
            await wrapper.SetControlModeAsync(PanoramaImageViewerWebViewWrapper.ControlMode.Touch);
            await wrapper.SetControlModeAsync(PanoramaImageViewerWebViewWrapper.ControlMode.Sensor);

            Assert.Equal(new[] { "window.panoramaHelper.setOrbitControl({controlMode : \"orbit\"})", "window.panoramaHelper.setOrbitControl({controlMode : \"sensor\"})" },
                webView.Calls.Where(c => c.Name == nameof(IWebViewDelegate.EvaluateJavaScriptAsync)).Select(c => (string) c.Args[0]));
            // After two calls, Mode holds the last mode set.
            Assert.Equal(PanoramaImageViewerWebViewWrapper.ControlMode.Sensor, wrapper.Mode);
        }
        [Fact]
        public async Task LegendImagesAreDrawnByThePageScript()
        {
            var legendMessages = new Subject<IJsMessage>();
            var webView = Stub<IPlanViewerWebViewDelegate>.Create();
            // Only the "UpdateLegendImages" event is wired to a subject the test controls. Every
            // other event name gets a stream that never emits.
            webView.On[nameof(IWebViewDelegate.JsMessages)] = a => (string) a[0] == "UpdateLegendImages" ? legendMessages : Observable.Never<IJsMessage>();
            // Every collaborator that legend generation does not touch is a stub, a never-emitting
            // stream, or a factory returning null.
            var viewModel = new PlanViewerControlViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), Stub<IEventTracker>.Create().Object,
                Stub<IErrorTracker>.Create().Object, Stub<IConstantProvider>.Create().Object, Stub<IPlanViewerNavigationService>.Create().Object,
                Stub<ILocalNavigationComponentWithNavigationService>.Create().Object, Observable.Never<PlanViewerControlViewModel.PlacementMode>(),
                _ => Stub<IPlanViewerController>.Create().Object, (_, _) => Stub<IPlanViewerControlDelegate>.Create().Object,
                _ => null, _ => null, (_, _) => null, _ => null, (_, _) => null, Stub<IPlanViewerErrorHandler>.Create().Object);
            var wrapper = new PlanViewerWebViewWrapper(new RecordingLogger(), viewModel, webView.Object, Stub<IFileService>.Create().Object,
                Stub<IImageService>.Create().Object, new ImmediateSchedulerProvider());
            // InitAsync runs first, so the wrapper is set up before legend generation is asked
            // for.
            await wrapper.InitAsync();

            // The task is started but not awaited. The page's reply is pushed afterwards, while
            // the wrapper is waiting for it, and a value pushed before would not be replayed.
            var legend = wrapper.GenerateLegendImagesAsync(new IIssueTemplateInfo[0], new IProcessTemplateInfo[0], new IFormTemplateInfo[0]);
            var pin = "data:image/png;base64,AQID";
            // The reply lists no templates and gives the same data URI for each of the four fixed
            // legend kinds.
            legendMessages.OnNext(Stub<IJsMessage>.Create().Returns("get_Data",
                $"{{\"templates\":[],\"multiplePin\":\"{pin}\",\"note\":\"{pin}\",\"location\":\"{pin}\",\"drilldown\":\"{pin}\"}}").Object);
            var images = (await legend).ToList();

            // With all three template lists empty, the generated script is expected to start with
            // an empty issueTemplates array.
            Assert.StartsWith("generateLegendImages({ \"issueTemplates\": []", (string) webView.Calls.Last(c => c.Name == nameof(IWebViewDelegate.EvaluateJavaScriptAsync)).Args[0]);
            // The four fixed images come out in this order: multiplePin maps to ItemPin, note to
            // ItemNote, then location and drilldown. Empty "templates" adds no further images.
            Assert.Equal(new[] { LegendType.ItemPin, LegendType.ItemNote, LegendType.Location, LegendType.Drilldown }, images.Select(i => i.Type));
            // The data URI's base64 payload is expected back as the raw bytes of the first image's
            // stream, which is a MemoryStream.
            Assert.Equal(new byte[] { 1, 2, 3 }, ((MemoryStream) images[0].ImageStream()).ToArray());
        }
        [Fact]
        public async Task FormHistoryPagesReachThePageScriptWithTheirImage()
        {
            var log = new RecordingLogger();
            var scheduler = new ImmediateSchedulerProvider();
            var events = Stub<IEventTracker>.Create().Object;
            var errors = Stub<IErrorTracker>.Create().Object;
            // The page has number 1 and width 600, and no height is set. The expected script below
            // carries height 0.
            var page = Stub<IFormPageTemplate>.Create().Returns("get_Page", 1).Returns("get_Width", 600).Returns("get_FormPageTemplateImageResource", Stub<IResource>.Create().Object);
            var formService = Stub<IFormService>.Create().Returns(nameof(IFormService.GetFormPageTemplatesAsync), Task.FromResult<IEnumerable<IFormPageTemplate>>(new[] { page.Object }));
            var context = Stub<IFormContext>.Create().Returns("get_Form", Stub<IForm>.Create().Object);
            // ConvertAggregate gives no fields, so the test checks only how pages reach the page
            // script.
            var fields = Stub<IExternalFormHistoryControlViewModelDelegate>.Create().Returns(nameof(IExternalFormHistoryControlViewModelDelegate.ConvertAggregate), new IExternalFormHistoryControlFieldViewModel[0]);
            var viewModel = new ExternalFormHistoryControlViewModel(log, scheduler, events, errors, context.Object, Observable.Never<Unit>(), formService.Object, fields.Object, FormPage);
            // The temp file's Url is the value the page script should receive as templateFileUrl.
            var webView = Stub<IFormHistoryViewerWebViewDelegate>.Create().Returns(nameof(IWebViewDelegate.CreateLocalTempFileFromStreamAsync),
                Task.FromResult(Stub<ILocalTempFile>.Create().Returns("get_Url", "file:///page1.png").Object));
            var user = Stub<IUser>.Create().Returns("get_Locale", CultureInfo.GetCultureInfo("en-GB"));
            var wrapper = new ExternalFormHistoryViewerWebViewWrapper(log, viewModel, webView.Object, Stub<IUserManager>.Create().Returns("get_LoggedInUser", user.Object).Object);

            // Order matters here. The view model is activated, a history entry is shown, and only
            // then is the wrapper initialised, which sends the pages.
            viewModel.Activator.Activate();
            viewModel.ShowAggregatedItemHistoryViewModel(Stub<IAggregatedItemHistoryViewModel>.Create().Object);
            await wrapper.InitAsync();

            // The exact JSON expected for one page: number, width, the default height 0, and the
            // temp file URL.
            Assert.Contains("window.talreren.formViewer.setPages( {\"pageTemplates\":[{\"page\":1,\"width\":600,\"height\":0,\"templateFileUrl\":\"file:///page1.png\"}]} )",
                webView.Calls.Where(c => c.Name == nameof(IWebViewDelegate.EvaluateJavaScriptAsync)).Select(c => (string) c.Args[0]));
        }
        [Fact]
        public void AFormHistoryFieldIsLabelledWithItsFieldLabel()
        {
            // The template's id "t1" links it to the field history entry below. Its Property value
            // is the label the test expects.
            var template = Stub<IFormFieldTemplate>.Create().Returns("get_Id", "t1").Returns("get_Property", "Inspector").Object;
            var status = Stub<IFormStatusHistory>.Create().Returns("get_FormStatus", Stub<IFormStatus>.Create().Object).Object;
            // The latest field histories are keyed by template id. A null history for "t1" is
            // enough for the field to appear.
            var state = Stub<IItemState<IFormStatusHistory, IFormFieldHistory>>.Create().Returns("get_LatestStatusHistory", status)
                .Returns("get_LatestFieldHistories", new Dictionary<string, IFormFieldHistory> { ["t1"] = null }).Object;
            // A snapshot with no changes, so the aggregate is built from the new state alone.
            var snapshot = Stub<IItemStateSnapshot<IFormStatusHistory, IFormFieldHistory>>.Create().Returns("get_NewState", state).Returns("get_Changes", new IStateChange[0]).Object;
            var history = new FormAggregatedHistoryViewModelDelegate(Stub<IEventTracker>.Create().Object, Stub<IErrorTracker>.Create().Object, Stub<INavigationService>.Create().Object,
                Stub<IFormFieldService>.Create().Returns(nameof(IFormFieldService.GetFormFieldTemplatesAsync), Task.FromResult<IEnumerable<IFormFieldTemplate>>(new[] { template })).Object,
                Stub<ICreatedByFormatter>.Create().Object, Stub<IDateTimeConverter>.Create().Object, Stub<IDateTimeFormatter>.Create().Object, r => null, o => null, w => null,
                Stub<ILinkFieldService<LinkFieldWrapper>>.Create().Object);

            // Builds one aggregated history entry from the single snapshot, then turns it into
            // external-control fields. Single throws unless exactly one entry results.
            var fields = new ExternalFormHistoryControlViewModelDelegate().ConvertAggregate(history.BuildAggregatedItemHistoryViewModels(Stub<IForm>.Create().Object, new[] { snapshot }).Single());

            // The field's label comes from the template's Property, not from its id.
            Assert.Equal("Inspector", fields.Single().FieldLabel);
        }
        [Fact]
        public async Task AFieldPickedOnTheTemplateIsHandledAsAPrimaryInteraction()
        {
            var log = new RecordingLogger();
            var scheduler = new ImmediateSchedulerProvider();
            var events = Stub<IEventTracker>.Create().Object;
            var errors = Stub<IErrorTracker>.Create().Object;
            var image = Stub<IResource>.Create().Returns("get_FileFormatType", FileFormatType.Jpg);
            var page = Stub<IFormPageTemplate>.Create().Returns("get_Page", 1).Returns("get_FormPageTemplateImageResource", image.Object);
            // Field "f1" on page 1 has one box, "b1". The pick message below names both ids.
            var field = Stub<IFormFieldTemplate>.Create().Returns("get_Id", "f1").Returns("get_Page", 1).Returns("get_FieldBoxes", new[] { new FormFieldTemplateFieldBox { Id = "b1" } });
            // The interaction handler the test inspects once a field is picked.
            var handler = Stub<IFormFieldTemplateInteractionHandlerDelegate>.Create();
            var viewModel = new FormTemplateViewerViewModel(log, scheduler, events, errors,
                Stub<IFormService>.Create().Returns(nameof(IFormService.GetFormPageTemplatesAsync), Task.FromResult<IEnumerable<IFormPageTemplate>>(new[] { page.Object })).Object,
                Stub<IFormFieldService>.Create().Returns(nameof(IFormFieldService.GetFormFieldTemplatesAsync), Task.FromResult<IEnumerable<IFormFieldTemplate>>(new[] { field.Object })).Object,
                (p, f) => new FormTemplateViewerFormFieldTemplateViewModel(log, scheduler, events, errors, p, f, (b, t) => new FormTemplateViewerFieldBoxViewModel(b, t)),
                p => new FormTemplateViewerFormPageTemplateViewModel(log, scheduler, events, errors, r => new ResourceViewModel(log, scheduler, events, errors, Stub<IResourcePlaceHolderProvider>.Create().Object, r, false), p),
                Observable.Return(Stub<IFormTemplate>.Create().Object), Stub<IFormTemplateViewerErrorHandler>.Create().Object, handler.Object);
            var picks = new Subject<IJsMessage>();
            var webView = Stub<IFormTemplateViewerWebViewDelegate>.Create().Returns(nameof(IWebViewDelegate.CreateLocalTempFileFromStreamAsync), Task.FromResult(Stub<ILocalTempFile>.Create().Object));
            // The load-completed event answers at once, which lets InitAsync finish. Every other
            // event name, including the pick event, is fed from picks.
            webView.On[nameof(IWebViewDelegate.JsMessages)] = a => (string) a[0] == "FormTemplateViewerLoadCompleted" ? Observable.Return(Stub<IJsMessage>.Create().Object) : picks;
            var user = Stub<IUser>.Create().Returns("get_Locale", CultureInfo.GetCultureInfo("en-GB"));
            var wrapper = new FormTemplateViewerWebViewWrapper(log, viewModel, webView.Object, Stub<IUserManager>.Create().Returns("get_LoggedInUser", user.Object).Object);

            viewModel.Activator.Activate();
            await wrapper.InitAsync();
            // A pick names the field template and the box template. The wrapper has to resolve
            // both to the matching box view model.
            picks.OnNext(Stub<IJsMessage>.Create().Returns("get_Data", "{\"formFieldTemplateId\":\"f1\",\"formFieldBoxTemplateId\":\"b1\"}").Object);

            // Reads the arguments of the recorded HandleAsync call. Index 1 holds the resolved box
            // view model and index 2 the interaction kind.
            var handled = handler.Call(nameof(IFormFieldTemplateInteractionHandlerDelegate.HandleAsync));
            Assert.Equal("b1", ((FormTemplateViewerFieldBoxViewModel) handled[1]).Id);
            Assert.Equal(FormFieldInteractionType.Primary, handled[2]);
        }
        /// <summary>
        /// Page factory shared by three of the tests. It builds a real page view model whose
        /// resource view model gets a stubbed placeholder provider.
        /// </summary>
        private static FormViewerFormPageTemplateViewModel FormPage(IFormPageTemplate page) => new FormViewerFormPageTemplateViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(),
            Stub<IEventTracker>.Create().Object, Stub<IErrorTracker>.Create().Object, r => new ResourceViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(),
                Stub<IEventTracker>.Create().Object, Stub<IErrorTracker>.Create().Object, Stub<IResourcePlaceHolderProvider>.Create().Object, r, false), page);

        [Fact]
        public async Task AutoFillPagesReachThePageScriptWithTheirImage()
        {
            // Page 2 with width 600 and no height set. The expected script below carries it as
            // pageNumber 2 and height 0.
            var page = Stub<IFormPageTemplate>.Create().Returns("get_Page", 2).Returns("get_Width", 600).Returns("get_FormPageTemplateImageResource", Stub<IResource>.Create().Object);
            var formService = Stub<IFormService>.Create().Returns(nameof(IFormService.GetFormPageTemplatesAsync), Task.FromResult<IEnumerable<IFormPageTemplate>>(new[] { page.Object }));
            var template = Stub<IFormFieldTemplate>.Create().Returns("get_Id", "f1").Returns("get_FieldBoxes", new[] { new FormFieldTemplateFieldBox { Id = "b1" } });
            // The editor reads its fields from this list. It holds one checkbox field whose
            // template has the box "b1".
            var fields = new SourceList<BaseFormAutoFillFieldViewModel>();
            fields.Add(new FormAutoFillCheckboxFieldViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), Stub<IEventTracker>.Create().Object,
                Stub<IErrorTracker>.Create().Object, template.Object, Stub<IFormFieldAutoFillBehavior>.Create().Object, false, "Yes"));
            var viewModel = new ExternalFormAutoFillEditorControlViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(), Stub<IEventTracker>.Create().Object,
                Stub<IErrorTracker>.Create().Object, formService.Object, FormPage, (b, t) => new FormViewerFieldBoxViewModel(b, t), fields, new EditorOptions(Stub<IForm>.Create().Object, null));
            var webView = Stub<IFormAutoFillEditorWebViewDelegate>.Create().Returns(nameof(IWebViewDelegate.CreateLocalTempFileFromStreamAsync),
                Task.FromResult(Stub<ILocalTempFile>.Create().Returns("get_Url", "file:///page2.png").Object));
            var user = Stub<IUser>.Create().Returns("get_Locale", CultureInfo.GetCultureInfo("en-GB"));
            var wrapper = new ExternalEditorFormAutoFillEditorControlWebViewWrapper(new RecordingLogger(), viewModel, webView.Object, Stub<IUserManager>.Create().Returns("get_LoggedInUser", user.Object).Object);

            viewModel.Activator.Activate();
            await wrapper.InitAsync();

            var scripts = webView.Calls.Where(c => c.Name == nameof(IWebViewDelegate.EvaluateJavaScriptAsync)).Select(c => (string) c.Args[0]).ToList();
            // The auto-fill editor uses another page JSON shape than the history viewer, with
            // pages, pageNumber, imageUrl and a size object.
            Assert.Contains("window.talreren.formViewer.setPages( {\"pages\":[{\"pageNumber\":2,\"imageUrl\":\"file:///page2.png\",\"size\":{\"width\":600,\"height\":0}}]} )", scripts);
            // The field script is checked only for its start and for the box id, so other details
            // of its JSON can change freely.
            Assert.Contains(scripts, c => c.StartsWith("window.talreren.formViewer.setFormFields( ") && c.Contains("\"b1\""));
        }
        [Theory]
        [InlineData(true, FieldInteraction.Primary)]
        [InlineData(false, FieldInteraction.Secondary)]
        public async Task AFormFieldClickedOrHoveredIsHandedToTheInteractionHandler(bool isClick, FieldInteraction expected)
        {
            var log = new RecordingLogger();
            var scheduler = new ImmediateSchedulerProvider();
            var events = Stub<IEventTracker>.Create().Object;
            var errors = Stub<IErrorTracker>.Create().Object;
            var template = Stub<IFormFieldTemplate>.Create().Returns("get_Id", "f1").Returns("get_FieldBoxes", new[] { new FormFieldTemplateFieldBox { Id = "b1" } });
            // The latest history for "f1" is a null entry keyed by template id, in the same way as
            // in the history test above.
            var fieldService = Stub<IFormFieldService>.Create().Returns(nameof(IFormFieldService.GetFormFieldTemplatesAsync), Task.FromResult<IEnumerable<IFormFieldTemplate>>(new[] { template.Object }))
                .Returns(nameof(IFormFieldService.ObserveFormFieldLatestHistoryAllTemplates), Observable.Return<IReadOnlyDictionary<string, IFormFieldHistory>>(new Dictionary<string, IFormFieldHistory> { ["f1"] = null }));
            // No page templates, so only field handling is exercised.
            var formService = Stub<IFormService>.Create().Returns(nameof(IFormService.GetFormPageTemplatesAsync), Task.FromResult<IEnumerable<IFormPageTemplate>>(new IFormPageTemplate[0]));
            var context = Stub<IFormContext>.Create().Returns("get_Form", Stub<IForm>.Create().Returns("get_FormTemplate", Stub<IFormTemplate>.Create().Object).Object);
            var handler = Stub<IFieldHandler>.Create();
            var viewModel = new ExternalEditorFormViewerControlViewModel(log, scheduler, events, errors, context.Object, Observable.Return(false), Observable.Never<Unit>(), formService.Object,
                fieldService.Object, Observable.Return(Stub<IFormStatusHistory>.Create().Returns("get_FormStatus", Stub<IFormStatus>.Create().Object).Object), new Subject<Trigger>(), handler.Object,
                Stub<IHyperlinkInteractionHandlerDelegate>.Create().Object, c => new FormViewerFormViewModel(log, scheduler, events, errors, c),
                (c, t) => new FormViewerFormFieldViewModel(log, scheduler, events, errors, c, t, fieldService.Object, _ => null, (b, f) => new FormViewerFieldBoxViewModel(b, f)),
                FormPage, st => new FormViewerFormStatusViewModel(log, scheduler, events, errors, st));
            var clicks = new Subject<IJsMessage>();
            var webView = Stub<IFormViewerWebViewDelegate>.Create();
            // The load-completed event answers at once so InitAsync can finish. All other events
            // come from clicks.
            webView.On[nameof(IWebViewDelegate.JsMessages)] = a => (string) a[0] == "FormViewerLoadCompleted" ? Observable.Return(Stub<IJsMessage>.Create().Object) : clicks;
            var user = Stub<IUser>.Create().Returns("get_Locale", CultureInfo.GetCultureInfo("en-GB"));
            var wrapper = new ExternalEditorFormViewerControlWebViewWrapper(log, viewModel, webView.Object, Stub<IUserManager>.Create().Returns("get_LoggedInUser", user.Object).Object);

            viewModel.Activator.Activate();
            await wrapper.InitAsync();
            // bool.ToString gives "True" or "False", so it is lowered to the JSON literals true
            // and false. The box key here is formFieldBoxId, unlike the template viewer's
            // formFieldBoxTemplateId.
            clicks.OnNext(Stub<IJsMessage>.Create().Returns("get_Data", $"{{\"formFieldTemplateId\":\"f1\",\"formFieldBoxId\":\"b1\",\"isClick\":{isClick.ToString().ToLower()}}}").Object);

            // For this handler, index 1 of HandleAsync's arguments is the box view model and index
            // 3 the interaction kind.
            var handled = handler.Call(nameof(IFieldHandler.HandleAsync));
            Assert.Equal("b1", ((FormViewerFieldBoxViewModel) handled[1]).Id);
            Assert.Equal(expected, handled[3]);
        }
    }
}
