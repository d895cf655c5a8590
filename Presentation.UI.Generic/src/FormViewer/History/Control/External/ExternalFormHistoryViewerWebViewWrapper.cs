/*
 * Drives a web-view-hosted form history viewer from an ExternalFormHistoryControlViewModel. It
 * loads the viewer page, then waits until the view model has both page templates and form fields,
 * and pushes the locale, the page images (written to local temp files), read-only mode and the
 * field data into the page through JavaScript calls. Later changes to FormFields are sent again.
 * Messages from the page flow back: field clicks run the matching field's ActionCommand, and
 * camera changes update the view model's CameraInfo. Readiness combines the page's load-completed
 * message with the Initialized flag set at the end of InitAsync's form setup.
 */
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.Contract.WebView;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;
using Presentation.Contract.Manager;
using Presentation.Exceptions;
using Presentation.ViewModel.FormViewer.History.Control;
using Presentation.ViewModel.FormViewer.History.Control.External;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.IO;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using ReactiveUI;


namespace Presentation.UI.Generic.FormViewer.History.Control.External
{
    /// <summary>
    /// Temp files and the current binding set both live in the inherited Disposables, so they are
    /// released when this wrapper is disposed.
    /// </summary>
    public class ExternalFormHistoryViewerWebViewWrapper : DisposableReactiveObject
    {
        private readonly ILogger _logger;
        private readonly ExternalFormHistoryControlViewModel _formHistoryControlViewModel;
        private readonly IFormHistoryViewerWebViewDelegate _webViewDelegate;
        private readonly IUserManager _userManager;

        /// <summary>
        /// Shared readiness stream built in InitAsync. Replay(1).RefCount() lets the startup
        /// handler and both SkipUntil gates share one subscription, and a late subscriber receives
        /// the last value.
        /// </summary>
        private IObservable<bool> _formInitialized;
        /// <summary>
        /// Holds the subscriptions of the latest InitAsync call. Assigning a new
        /// CompositeDisposable disposes the previous one, so calling InitAsync again does not stack
        /// duplicate handlers.
        /// </summary>
        private readonly SerialDisposable _bindingSerialDisposables;


        public ExternalFormHistoryViewerWebViewWrapper(
            ILogger logger,
            ExternalFormHistoryControlViewModel formHistoryControlViewModel,
            IFormHistoryViewerWebViewDelegate webViewDelegate,
            IUserManager userManager)
        {
            _ = logger.AssertNotNull(nameof(logger));
            _ = formHistoryControlViewModel.AssertNotNull(nameof(formHistoryControlViewModel));
            _ = webViewDelegate.AssertNotNull(nameof(webViewDelegate));
            _ = userManager.AssertNotNull(nameof(userManager));

            _logger = logger;
            _formHistoryControlViewModel = formHistoryControlViewModel;
            // Every web view call in this class goes through this decorator.
            // WebViewDisposedExceptions it reports to the observer are only logged at debug level.
            _webViewDelegate = new FormHistoryViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator(webViewDelegate,
                Observer.Create<WebViewDisposedException>(ex =>
                {
                    _logger.Debug(ex.ToString());
                })
            );
            _userManager = userManager;
            // Tied to this object's lifetime, so the last binding set is disposed together with
            // the wrapper.
            _bindingSerialDisposables = new SerialDisposable().DisposeWith(Disposables);
        }


        private ExternalFormHistoryControlViewModel ViewModel => _formHistoryControlViewModel;


        /// <summary>
        /// The [Reactive] weaving raises change notifications, which the WhenAnyValue in the
        /// readiness stream needs in order to see the flag flip.
        /// </summary>
        [Reactive]
        private bool Initialized { get; set; }


        #region Initialization

        public async Task InitAsync()
        {
            try
            {
                CompositeDisposable bindingDisposables = new CompositeDisposable();
                // Replacing the serial disposable's content disposes the subscriptions from any
                // earlier InitAsync before the new ones are created.
                _bindingSerialDisposables.Disposable = bindingDisposables;

                // Reset so that a reinitialization reports "not loaded" until the new page and
                // form signal completion again.
                ViewModel.ControlIsLoaded = false;
                Initialized = false;

                _logger.Debug("Initialization...");

                // The viewer page and its event handler must exist before any locale, page or
                // field script is evaluated.
                await InitFormViewerAsync();

                // Runs the full form setup once per InitAsync, as soon as both properties are
                // non-null. They may arrive in either order. Take(1) prevents a second full setup,
                // and errors are only logged.
                ViewModel
                    .WhenAnyValue(v => v.FormPageTemplates, v => v.FormFields,
                        (t, h) => new { FormPageTemplates = t, FormFields = h }
                    )
                    .Where(x => x.FormPageTemplates != null && x.FormFields != null)
                    .Take(1)
                    .Select(_ => InitFormAsync().ToObservable())
                    .Switch()
                    .Subscribe(_ => { }, ex => _logger.Error(ex.ToString()))
                    .DisposeWith(bindingDisposables);

                // Skip(1) drops the first non-null FormFields value, which InitFormAsync already
                // sends. Only later assignments are pushed through SetFormFieldsAsync. Switch
                // stops observing an earlier send once a newer value arrives.
                ViewModel
                    .WhenAnyValue(v => v.FormFields)
                    .Where(formFields => formFields != null)
                    .Skip(1)
                    .Select(formFields => SetFormFieldsAsync(formFields).ToObservable())
                    .Switch()
                    .Subscribe(_ => { }, ex => _logger.Error(ex.ToString()))
                    .DisposeWith(bindingDisposables);

                // Emits only after both inputs have produced a value. WhenAnyValue yields the
                // current Initialized at once, so a load message arriving before setup finishes
                // gives false, and Initialized turning true afterwards gives true.
                _formInitialized = _webViewDelegate
                    .JsMessages("FormViewerLoadCompleted")
                    .Select(_ => true)
                    .CombineLatest(
                        this.WhenAnyValue(t => t.Initialized),
                        (loaded, initialized) =>
                            loaded &&
                            initialized
                    )
                    .Replay(1).RefCount();

                // Acts on the first true only: marks the control loaded and then restores the
                // stored camera, or asks the page for default zoom.
                _formInitialized
                    .AsObservable()
                    .Where(isInitialized => isInitialized)
                    .FirstAsync()
                    .Subscribe(isInitialized =>
                    {
                        ViewModel.ControlIsLoaded = true;

                        if (ViewModel.CameraInfo != null)
                        {
                            // Restores a camera position captured earlier from the page, so
                            // reinitializing keeps the user's view.
                            SetCameraInfoAsync(ViewModel.CameraInfo);
                        }
                        else
                        {
                            _ = _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setZoom( { \"zoom\" : \"default\" } )");
                        }
                    });

                // Only WebViewRenderingExceptions are forwarded to the view model here. Other
                // exception types from the delegate are ignored by this handler.
                _webViewDelegate
                    .Exceptions
                    .Subscribe(ex =>
                    {
                        if (ex is WebViewRenderingException)
                        {
                            HandleRenderingException(ex);
                        }
                    })
                    .DisposeWith(bindingDisposables);

                // SkipUntil opens on the first emission of _formInitialized. That emission comes
                // as soon as the load-completed message arrives, whether or not Initialized is
                // already true.
                _webViewDelegate
                    .JsMessages("FormViewerFormFieldClick")
                    .SkipUntil(_formInitialized)
                    .Where(o => o != null)
                    .Select(DeserializeJsMessage<FormFieldSelectionMessage>)
                    .Subscribe(x =>
                    {
                        // A null here comes from DeserializeJsMessage when the message carried no
                        // data. Both ids must be present, although only the template id is used
                        // for the lookup.
                        if (x == null || string.IsNullOrWhiteSpace(x.FormFieldTemplateId) || string.IsNullOrWhiteSpace(x.FormFieldBoxId))
                        {
                            _logger.Debug("Invalid form field selected.");
                            return;
                        }

                        // Matches on the template id alone. If several fields share it, the first
                        // one wins.
                        IExternalFormHistoryControlFieldViewModel formFieldViewModel = ViewModel.FormFields
                            .FirstOrDefault(f => f.FormFieldTemplateId == x.FormFieldTemplateId);
                        if (formFieldViewModel == null)
                        {
                            _logger.Debug("Invalid form field selected.");
                            return;
                        }

                        // A field without a command ignores the click.
                        formFieldViewModel.ActionCommand?.Execute(null);
                    })
                    .DisposeWith(bindingDisposables);

                _webViewDelegate
                    .JsMessages("FormViewerCameraChange")
                    .SkipUntil(_formInitialized)
                    .Where(d => d != null)
                    .Select(DeserializeJsMessage<CameraInfo>)
                    .Subscribe(d =>
                    {
                        // Stored on the view model so that the next readiness handler can send it
                        // back via SetCameraInfoAsync.
                        ViewModel.CameraInfo = d;
                    })
                    .DisposeWith(bindingDisposables);
            }

            catch (ObjectDisposedException ex)
            {
                // A disposal during setup is logged but not reported to the view model as a
                // rendering failure.
                _logger.Error(ex);
            }

            catch (Exception ex)
            {
                // Any other setup failure, including one from the web view, is reported to the
                // view model as a rendering problem.
                HandleRenderingException(ex);
            }
        }

        private async Task InitFormViewerAsync()
        {
            await _webViewDelegate.InitFormHistoryViewerWebViewAsync();
            // Called after the viewer is initialized so that the page's handlers exist before form
            // data or user events arrive.
            await _webViewDelegate.EvaluateJavaScriptAsync("setFormViewerEventHandler()");
        }

        private async Task InitFormAsync()
        {
            // The locale is sent before pages and fields. Its string form is placed inside a
            // single-quoted JavaScript literal.
            await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.setLocale( '" + _userManager.LoggedInUser.Locale.ToString() + "' )");

            await SetPagesAsync(ViewModel.FormPageTemplates);

            // The history viewer always puts the page in non-editable mode.
            await SetFormEditabilityAsync(false);

            await SetFormFieldsAsync(ViewModel.FormFields);

            // Set last. Together with the page's load-completed message, this completes readiness.
            Initialized = true;
        }

        private async Task SetPagesAsync(IEnumerable<FormViewerFormPageTemplateViewModel> pages)
        {
            _logger.Debug("Setting pages...");

            List<object> convertedPages = new List<object>();
            // Pages are converted one after another, so temp files are created sequentially and
            // the page order is kept.
            foreach (var page in pages)
            {
                convertedPages.Add(await ConvertFormPageTemplateAsync(page));
            }

            // Produces {"pageTemplates":[...]}, with each entry holding page, width, height and
            // templateFileUrl.
            var x = Serialize(new
            {
                pageTemplates = convertedPages
            });
            await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setPages( " + x + " )");
        }

        /// <summary>
        /// A page with no image gets an empty templateFileUrl. A missing format falls back to Png.
        /// </summary>
        private async Task<object> ConvertFormPageTemplateAsync(FormViewerFormPageTemplateViewModel formPageTemplate)
        {
            return new
            {
                page = formPageTemplate.Page,
                width = formPageTemplate.Width,
                height = formPageTemplate.Height,
                templateFileUrl = await CreateTempFileAsync(formPageTemplate.PageImage?.AsyncResourceLoader, formPageTemplate.PageImage?.FileFormatType ?? FileFormatType.Png)
            };
        }

        private async Task<string> CreateTempFileAsync(Func<Task<Stream>> asyncImageLoader, FileFormatType fileFormatType)
        {
            // A missing loader, or one that returns a null task, yields an empty string and
            // creates no file.
            Task<Stream> imageLoadTask = asyncImageLoader?.Invoke();
            if (imageLoadTask == null)
                return string.Empty;

            // The name is a new GUID plus the enum name as the extension, for example
            // "<guid>.Png", so repeated pages never collide.
            var file = await _webViewDelegate
                .CreateLocalTempFileFromStreamAsync(await imageLoadTask, () => $"{Guid.NewGuid().ToString()}.{fileFormatType}");
            // Each temp file stays until the wrapper is disposed. Every InitAsync call adds new
            // files rather than reusing old ones.
            Disposables.Add(file);

            _logger.Debug($"Creating temp form page at: {file.LocalFilePath}...");
            return file.Url;
        }

        /// <summary>
        /// Sends two scripts: every field first, then only the fields flagged IsNewChange. With
        /// five fields of which two are new changes, setFormFields receives five templates and all
        /// their boxes, and setModifiedFormFields receives two.
        /// </summary>
        private async Task SetFormFieldsAsync(IEnumerable<IExternalFormHistoryControlFieldViewModel> formFields)
        {
            _logger.Debug($"Setting form fields...");

            // Fields are converted concurrently. Task.WhenAll keeps the results in input order, so
            // templates line up with the fields.
            object[] convertedFormFields = await Task.WhenAll(formFields.Select(ConvertFormFieldAsync));
            var x = Serialize(new
            {
                formFieldTemplates = convertedFormFields,
                formFieldBoxes = formFields.SelectMany(f => f.FieldBoxes.Values).ToArray()
            });
            await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setFormFields( " + x + " )");

            var modifiedFormFields = formFields.Where(f => f.IsNewChange).ToList();
            convertedFormFields = await Task.WhenAll(modifiedFormFields.Select(ConvertFormFieldAsync));
            x = Serialize(new
            {
                formFieldTemplates = convertedFormFields,
                formFieldBoxes = modifiedFormFields.SelectMany(f => f.FieldBoxes.Values).ToArray()
            });
            await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setModifiedFormFields( " + x + " )");
        }

        private async Task SetFormEditabilityAsync(bool? isEditable)
        {
            _logger.Debug("Setting editability...");

            // With false this sends {"isEditable":false}. A null would be dropped by
            // NullValueHandling.Ignore, leaving {}.
            await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setEditable( " + Serialize(new { isEditable }) + " )");
        }

        private async Task<object> ConvertFormFieldAsync(IExternalFormHistoryControlFieldViewModel formField)
        {
            object templateMetaData = null;
            // The four known content types get an explicit projection of their metadata. Any other
            // type sends its metadata object as it is.
            switch (formField.ContentType)
            {
                case FormFieldTemplateContentType.Link:
                    var linkTemplateMetaData = formField.TemplateMetaData as ILinkFieldTemplateMetaData;
                    templateMetaData = new
                    {
                        hasDocuments = linkTemplateMetaData.HasDocuments,
                        hasItems = linkTemplateMetaData.HasItems,
                        linkFormat = Convert(linkTemplateMetaData.LinkFormat),
                        weighting = linkTemplateMetaData.Weighting,
                        placeholder = linkTemplateMetaData.Placeholder
                    };
                    break;

                case FormFieldTemplateContentType.List:
                    var listTemplateMetaData = formField.TemplateMetaData as IListFieldTemplateMetaData;
                    templateMetaData = new
                    {
                        multiLine = listTemplateMetaData.MultiLine,
                        parentFormFieldTemplateId = listTemplateMetaData.ParentFormFieldTemplate?.Id ?? string.Empty,
                        presetId = listTemplateMetaData.Preset?.Id ?? string.Empty,
                        sourceType = listTemplateMetaData.SourceType,
                        weighting = listTemplateMetaData.Weighting,
                        placeholder = listTemplateMetaData.Placeholder
                    };
                    break;

                case FormFieldTemplateContentType.ReadOnlyImage:
                    var readOnlyImageTemplateMetaData = formField.TemplateMetaData as IReadOnlyImageFieldTemplateMetaData;
                    templateMetaData = new
                    {
                        presetId = readOnlyImageTemplateMetaData.Preset?.Id ?? string.Empty,
                        weighting = readOnlyImageTemplateMetaData.Weighting,
                        placeholder = readOnlyImageTemplateMetaData.Placeholder
                    };
                    break;

                case FormFieldTemplateContentType.ReadOnlyText:
                    var readOnlyTextTemplateMetaData = formField.TemplateMetaData as IReadOnlyTextFieldTemplateMetaData;
                    templateMetaData = new
                    {
                        multiLine = readOnlyTextTemplateMetaData.MultiLine,
                        presetId = readOnlyTextTemplateMetaData.Preset?.Id ?? string.Empty,
                        weighting = readOnlyTextTemplateMetaData.Weighting,
                        placeholder = readOnlyTextTemplateMetaData.Placeholder
                    };
                    break;

                default:
                    templateMetaData = formField.TemplateMetaData;
                    break;
            }

            // displayValue is awaited per field, so one slow value delays only that field's entry,
            // not the conversion of the others.
            return new
            {
                formFieldTemplateId = formField.FormFieldTemplateId,
                contentType = formField.ContentType,
                templateMetaData = templateMetaData,
                displayValue = await formField.GetFieldStringValueAsync()
            };
        }

        private async Task SetCameraInfoAsync(IFormViewerCameraInfo cameraInfo)
        {
            // With no camera there is nothing to send, and the page keeps whatever view it has.
            if (cameraInfo == null)
                return;

            var cameraInfoJson = Serialize(new
            {
                x = cameraInfo.X,
                y = cameraInfo.Y,
                zoom = cameraInfo.Zoom
            });

            _logger.Trace($"Setting camera info: {cameraInfoJson}...");
            // Uses a different page entry point than the other calls, wrapping the coordinates as
            // {cameraInfo: {"x":…,"y":…,"zoom":…}}.
            await _webViewDelegate.EvaluateJavaScriptAsync("setFormViewerCameraInfo({cameraInfo: " + cameraInfoJson + " });");
        }

        /// <summary>
        /// Logs first. A WebViewRenderingException is wrapped in a ViewerControlRenderingException
        /// that keeps the original as its inner exception. Every other exception reaches the
        /// observer unchanged.
        /// </summary>
        private void HandleRenderingException(Exception e)
        {
            _logger.Error(e, null);

            if (e is WebViewRenderingException webViewRenderingException)
            {
                e = new ViewerControlRenderingException(
                    webViewRenderingException.Message,
                    webViewRenderingException
                );
            }
            ViewModel.RenderingExceptionObserver.OnNext(e);
        }

        #endregion


        #region JSON serialization

        /// <summary>
        /// One settings object is used in both directions. Property names are camel-cased, nulls
        /// are omitted on output, and enums are written as their names.
        /// </summary>
        private static JsonSerializerSettings CamelCaseNames { get; } = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        private string Serialize(object jsonObject) => JsonConvert.SerializeObject(jsonObject, CamelCaseNames);

        /// <summary>
        /// Returns default(T), which is null for the message classes here, when the message or its
        /// data is null or empty. Otherwise the JSON is parsed with the shared settings.
        /// </summary>
        private T DeserializeJsMessage<T>(IJsMessage jsonMessage)
        {
            string data = jsonMessage?.Data;

            if (string.IsNullOrEmpty(data))
                return default;

            _logger.Trace("DeserializeJsMessage: json --> " + data);
            return JsonConvert.DeserializeObject<T>(data, CamelCaseNames);
        }

        /// <summary>
        /// Explicit lower-case names bind the page's x, y and zoom keys. The class also satisfies
        /// IFormViewerCameraInfo, so it can be stored directly on the view model.
        /// </summary>
        private class CameraInfo : IFormViewerCameraInfo
        {
            [JsonProperty("x")]
            public double X { get; set; }

            [JsonProperty("y")]
            public double Y { get; set; }

            [JsonProperty("zoom")]
            public double Zoom { get; set; }
        }

        /// <summary>
        /// Bound through the camel-case resolver, so the page's formFieldTemplateId and
        /// formFieldBoxId keys fill these properties.
        /// </summary>
        private class FormFieldSelectionMessage
        {
            public string FormFieldTemplateId { get; set; }
            public string FormFieldBoxId { get; set; }
            public bool IsClick { get; set; }
        }

        #endregion


        /// <summary>
        /// Extends the generic disposed-exception decorator with the history-specific init call.
        /// That call is routed through the same catching path as the inherited members.
        /// </summary>
        private class FormHistoryViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator : WebViewDelegateWebViewDisposedExceptionCatcherDecorator<IFormHistoryViewerWebViewDelegate>, IFormHistoryViewerWebViewDelegate
        {
            public FormHistoryViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator(IFormHistoryViewerWebViewDelegate innerWebViewDelegate, IObserver<WebViewDisposedException> webViewDisposedExceptionObserver = null) : base(innerWebViewDelegate, webViewDisposedExceptionObserver)
            {
            }

            public Task InitFormHistoryViewerWebViewAsync()
            {
                return ExecuteAndReturnCatchingObjectDisposedExceptionAsync(WebViewDelegate.InitFormHistoryViewerWebViewAsync);
            }
        }


        #region Conversions

        /// <summary>
        /// Maps each LinkFormat to the lower-case string the page expects. Any value not listed
        /// maps to an empty string.
        /// </summary>
        private static string Convert(LinkFormat linkFormat)
        {
            switch (linkFormat)
            {
                case LinkFormat.Combined:
                    return "combined";

                case LinkFormat.Separate:
                    return "separate";

                case LinkFormat.Blank:
                    return "blank";

                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
