/*
 * Connects a form template view model to a JavaScript form viewer hosted in a web view. InitAsync
 * first loads the viewer and installs its event handler. Then, each time the page and field
 * templates are both non-null, it pushes the locale, pages, zoom and field templates into the
 * script as camelCase JSON through EvaluateJavaScriptAsync and sets Initialized. Field picks sent
 * back by the script are deserialised, resolved against the view model's templates and passed to
 * its selection command. Rendering failures are reported to the view model's
 * RenderingExceptionObserver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Form.Field;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Common.Reactive.Extensions;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Manager;
using Presentation.ViewModel.FormTemplateViewer;
using Presentation.Exceptions;
using Presentation.UI.Generic.Contract.FormTemplateViewer;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.FormTemplateViewer.ItemViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.UI.Generic.FormTemplateViewer
{
    /// <summary>
    /// Subscriptions and temp files created here are tied to the lifetime of Disposables, so
    /// disposing the wrapper ends them.
    /// </summary>
    public class FormTemplateViewerWebViewWrapper : DisposableReactiveObject
    {
        private readonly ILogger _logger;
        private readonly IFormTemplateViewerWebViewDelegate _webViewDelegate;
        private readonly IUserManager _userManager;
        private readonly FormTemplateViewerViewModel _formTemplateViewerViewModel;
        /// <summary>
        /// Holds the CompositeDisposable of the current InitAsync run. Assigning a new one disposes
        /// the previous one, so calling InitAsync again replaces the old subscriptions instead of
        /// stacking them.
        /// </summary>
        private readonly SerialDisposable _bindingSerialDisposables;
        /// <summary>
        /// Replay(1).RefCount() lets late subscribers get the latest combined loaded/initialized
        /// value without resubscribing to the JS message stream.
        /// </summary>
        private IObservable<bool> _formTemplateInitialized;

        public FormTemplateViewerWebViewWrapper(ILogger logger,
            FormTemplateViewerViewModel formTemplateViewerViewModel,
            IFormTemplateViewerWebViewDelegate webViewDelegate,
            IUserManager userManager)
        {
            logger.AssertNotNull(nameof(logger));
            formTemplateViewerViewModel.AssertNotNull(nameof(formTemplateViewerViewModel));
            webViewDelegate.AssertNotNull(nameof(webViewDelegate));
            userManager.AssertNotNull(nameof(userManager));

            _logger = logger;
            _formTemplateViewerViewModel = formTemplateViewerViewModel;
            _webViewDelegate = webViewDelegate;
            _userManager = userManager;

            // Registered with the base Disposables so the last binding set is disposed with the
            // wrapper.
            _bindingSerialDisposables = new SerialDisposable().DisposeWith(Disposables);
        }

        private FormTemplateViewerViewModel ViewModel => _formTemplateViewerViewModel;

        /// <summary>
        /// The Fody [Reactive] weaver raises property-change notifications, which lets
        /// WhenAnyValue(t =&gt; t.Initialized) observe this private flag.
        /// </summary>
        [Reactive]
        private bool Initialized { get; set; }

        #region Initialization Methods

        public async Task InitAsync()
        {
            try
            {
                var bindingDisposable = new CompositeDisposable();
                // Setting the SerialDisposable here disposes the subscriptions from any earlier
                // InitAsync call before new ones are created.
                _bindingSerialDisposables.Disposable = bindingDisposable;

                // Reset before loading so the combined observable reports false until
                // InitFormTemplateAsync finishes again.
                Initialized = false;
                _logger.Debug("Initialization...");

                // The viewer must be loaded and its event handler installed before any templates
                // are pushed, so this runs before the subscriptions below.
                await InitFormTemplateViewerAsync();

                // react on change of page and field templates
                this.WhenAnyValue(
                        v => v.ViewModel.FormPageTemplates,
                        v => v.ViewModel.FormFieldTemplates,
                        (v, h) => new
                        {
                            FormPageTemplates = v,
                            FormFieldTemplates = h,
                        })
                    .Where(x => x.FormPageTemplates != null && x.FormFieldTemplates != null)
                    .Subscribe(async _ =>
                    {
                        // The async lambda is run as an Action by Subscribe, so an exception after
                        // the await would never reach the onError handler. This try/catch is the
                        // only place such failures are logged.
                        try
                        {
                            // Runs again for every change of either property while both are
                            // non-null, and resends all pages and field templates each time.
                            await InitFormTemplateAsync();
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex.ToString());
                        }
                    }, ex => _logger.Error(ex.ToString()))
                    .DisposeWith(bindingDisposable);

                // emit once the form template viewer has loaded and is initialized
                //  --> initialized = true AND loaded = true
                _formTemplateInitialized = _webViewDelegate.JsMessages("FormTemplateViewerLoadCompleted")
                    .Do(_ => { _logger.Debug("Form template viewer load completed"); })
                    .Select(_ => true)
                    .CombineLatest(
                        this.WhenAnyValue(t => t.Initialized).Do(_ => { _logger.Debug("Wrapper initialized"); }),
                        (loaded, initialized) => loaded && initialized
                    ).Replay(1).RefCount();


                // form field selection as soon as the form template viewer is initialized
                var formFieldSelectionObservable = _webViewDelegate.JsMessages("FormTemplateViewerFormFieldPick")
                    .SkipUntil(_formTemplateInitialized)
                    .Where(o => o != null)
                    .Select(DeserializeJsMessage<FormFieldTemplateSelectionMessage>)
                    .Select(x =>
                    {
                        // A pick is accepted only when the message deserialised, both ids are
                        // non-blank, the field template id is a key in FormFieldTemplates and the
                        // box id is a key in that template's FieldBoxes. For example, a known
                        // field id with an unknown box id falls through to null and is filtered
                        // out.
                        if (x != null
                            && !string.IsNullOrWhiteSpace(x.FormFieldTemplateId)
                            && !string.IsNullOrWhiteSpace(x.FormFieldBoxTemplateId)
                            && ViewModel.FormFieldTemplates.TryGetValue(x.FormFieldTemplateId,
                                out var formFieldTemplate)
                            && formFieldTemplate.FieldBoxes.TryGetValue(x.FormFieldBoxTemplateId,
                                out var formFieldBoxTemplate))
                        {
                            // Picks from the script are always reported as the Primary interaction
                            // type.
                            return new FormFieldTemplateSelection(formFieldTemplate, formFieldBoxTemplate, FormFieldInteractionType.Primary);
                        }

                        _logger.Debug("Invalid form field template selected.");
                        return null;
                    })
                    .Where(x => x != null);
                // Picks reach this point only after _formTemplateInitialized has produced its
                // first value, which needs at least one FormTemplateViewerLoadCompleted message.
                // ReactiveUI's InvokeCommand runs the command only while it can execute.
                formFieldSelectionObservable.InvokeCommand(this, x => x.ViewModel.SelectFormFieldTemplateCommand)
                    .DisposeWith(bindingDisposable);

                // Only WebViewRenderingException instances from the delegate are forwarded; other
                // exception types on this stream are ignored here.
                _webViewDelegate.Exceptions
                    .Subscribe(ex =>
                    {
                        if (ex is WebViewRenderingException)
                        {
                            HandleRenderingException(ex);
                        }
                    })
                    .DisposeWith(bindingDisposable);
            }
            catch (ObjectDisposedException e)
            {
                // ObjectDisposedException is only logged and is not reported to the view model.
                _logger.Error(e);
            }
            catch (Exception e)
            {
                // Any other setup failure is reported as a rendering exception; see
                // HandleRenderingException for how it is wrapped.
                HandleRenderingException(e);
            }
        }

        private async Task InitFormTemplateViewerAsync()
        {
            // The web view is initialised before the handler script is evaluated, because the
            // script needs the loaded page.
            await _webViewDelegate.InitFormTemplateViewerWebViewAsync();
            await _webViewDelegate.EvaluateJavaScriptAsync("setFormTemplateViewerEventHandler()");
        }

        #endregion

        /// <summary>
        /// Target shape for the JSON data of FormTemplateViewerFormFieldPick messages, read with
        /// the camelCase settings below.
        /// </summary>
        private class FormFieldTemplateSelectionMessage
        {
            public string FormFieldTemplateId { get; set; }

            public string FormFieldBoxTemplateId { get; set; }
        }

        #region Render Methods

        private async Task InitFormTemplateAsync()
        {
            // The locale is placed inside single quotes in the script text and is sent before
            // pages, zoom and field templates.
            await _webViewDelegate.EvaluateJavaScriptAsync(
                "window.talreren.setLocale( '" + _userManager.LoggedInUser.Locale + "' )");

            await SetPagesAsync(ViewModel.FormPageTemplates);
            await _webViewDelegate.EvaluateJavaScriptAsync(
                "window.talreren.formTemplateViewer.setZoom( " + Serialize(new {zoomLevel = "default"}) + " )");
            await SetFormFieldTemplatesAsync(ViewModel.FormFieldTemplates.Values);

            // Reached only if all four script calls succeed. If one of them throws, Initialized
            // stays false from the reset in InitAsync.
            Initialized = true;
        }

        private async Task SetPagesAsync(IEnumerable<FormTemplateViewerFormPageTemplateViewModel> pages)
        {
            _logger.Debug("Setting pages...");
            var convertedPages = new List<object>();
            // Pages are converted one at a time in sequence, so each page image is loaded and
            // written to a temp file before the next page starts, and the original order is kept.
            foreach (var page in pages)
            {
                convertedPages.Add(await ConvertFormPageTemplateAsync(page));
            }

            // Produces a payload such as {"pages":[{"pageIndex":...,"imageLoader":"<url>"}]}.
            var pagesJson = Serialize(new {pages = convertedPages});
            await _webViewDelegate.EvaluateJavaScriptAsync(
                "window.talreren.formTemplateViewer.setPages( " + pagesJson + " )");
        }

        private async Task SetFormFieldTemplatesAsync(
            IEnumerable<FormTemplateViewerFormFieldTemplateViewModel> formFieldTemplates)
        {
            _logger.Debug("Setting form field templates...");
            // This Select is lazy and runs when Serialize enumerates it, so formFieldTemplates is
            // enumerated twice, once for each property.
            var convertedFormFieldTemplates = formFieldTemplates.Select(ConvertFormFieldTemplate);
            // Field boxes of all templates are flattened into one list and serialised as they are,
            // with the same camelCase settings.
            var fieldBoxes = formFieldTemplates.SelectMany(t => t.FieldBoxes.Values);
            var json = Serialize(new {formFieldTemplates = convertedFormFieldTemplates, fieldBoxes});
            await _webViewDelegate.EvaluateJavaScriptAsync(
                "window.talreren.formTemplateViewer.setFormFieldTemplates( " + json +
                " )");
        }

        private async Task<object> ConvertFormPageTemplateAsync(
            FormTemplateViewerFormPageTemplateViewModel formPageTemplate)
        {
            // Only Jpg pages are supported. Any other format throws an ArgumentException whose
            // message is "FileFormatType". That exception stops SetPagesAsync and is logged by the
            // subscriber in InitAsync.
            switch (formPageTemplate.PageImage.FileFormatType)
            {
                case FileFormatType.Jpg:

                    // StringEnumConverter writes fileFormatType as "Jpg". imageLoader carries the
                    // temp file URL, or an empty string when there was no image stream.
                    return new
                    {
                        pageIndex = formPageTemplate.Page,
                        pageSize = new { width = formPageTemplate.PaperWidth, height = formPageTemplate.PaperHeight },

                        fileFormatType = formPageTemplate.PageImage.FileFormatType,
                        imageSize = new { width = formPageTemplate.Width, height = formPageTemplate.Height },
                        imageLoader = await CreateTempFileAsync(formPageTemplate.PageImage.AsyncResourceLoader, FileFormatType.Jpg)
                    };

                default:
                    throw new ArgumentException(nameof(formPageTemplate.PageImage.FileFormatType));
            }
        }

        /// <summary>
        /// Returns an empty string when there is no loader or it returns no task, so the page is
        /// sent without an image URL. The file name is a new GUID plus the enum name, for example
        /// "&lt;guid&gt;.Jpg".
        /// </summary>
        private async Task<string> CreateTempFileAsync(Func<Task<Stream>> asyncImageLoader, FileFormatType fileFormatType)
        {
            var imageLoaderTask = asyncImageLoader?.Invoke();
            if (imageLoaderTask == null)
            {
                return string.Empty;
            }
            var inputStream = await imageLoaderTask;
            // The delegate calls the name factory, so each call gets a unique file name.
            var tempFile = await _webViewDelegate.CreateLocalTempFileFromStreamAsync(inputStream,
                () => $"{Guid.NewGuid().ToString()}.{fileFormatType}");
            // Each temp file is disposed only with the wrapper, so files from earlier renders
            // remain until then.
            Disposables.Add(tempFile);
            _logger.Debug($"Creating temp form page at: {tempFile.LocalFilePath}...");
            return tempFile.Url;
        }

        private object ConvertFormFieldTemplate(FormTemplateViewerFormFieldTemplateViewModel formFieldTemplate)
        {
            // convert meta data
            object metaData = null;
            // The three known content types are reshaped into fixed camelCase objects; every other
            // type passes TemplateMetaData through unchanged.
            switch (formFieldTemplate.ContentType)
            {
                case FormFieldTemplateContentType.List:

                    // For the List type, TemplateMetaData is expected to implement
                    // IListFieldTemplateMetaData, because the next statement reads its members
                    // without a null check.
                    var listFieldTemplateMetaData = formFieldTemplate.TemplateMetaData as IListFieldTemplateMetaData;

                    metaData = new
                    {
                        multiLine = listFieldTemplateMetaData.MultiLine,
                        parentFormFieldTemplateId =
                            listFieldTemplateMetaData.ParentFormFieldTemplate?.Id ?? string.Empty,
                        presetId = listFieldTemplateMetaData.Preset?.Id ?? string.Empty,
                        sourceType = listFieldTemplateMetaData.SourceType,
                        weighting = listFieldTemplateMetaData.Weighting,
                        placeholder = listFieldTemplateMetaData.Placeholder,
                    };

                    break;
                case FormFieldTemplateContentType.ReadOnlyImage:

                    var readOnlyImageFieldTemplateMetaData =
                        formFieldTemplate.TemplateMetaData as IReadOnlyImageFieldTemplateMetaData;

                    metaData = new
                    {
                        presetId = readOnlyImageFieldTemplateMetaData.Preset?.Id ?? string.Empty,
                        weighting = readOnlyImageFieldTemplateMetaData.Weighting,
                        placeholder = readOnlyImageFieldTemplateMetaData.Placeholder,
                    };

                    break;
                case FormFieldTemplateContentType.ReadOnlyText:

                    var readOnlyTextFieldTemplateMetaData =
                        formFieldTemplate.TemplateMetaData as IReadOnlyTextFieldTemplateMetaData;

                    metaData = new
                    {
                        multiLine = readOnlyTextFieldTemplateMetaData.MultiLine,
                        presetId = readOnlyTextFieldTemplateMetaData.Preset?.Id ?? string.Empty,
                        weighting = readOnlyTextFieldTemplateMetaData.Weighting,
                        placeholder = readOnlyTextFieldTemplateMetaData.Placeholder,
                    };

                    break;
                default:
                    // Other metadata is serialised with the same settings, so its property names
                    // are camelCased and its null members are dropped.
                    metaData = formFieldTemplate.TemplateMetaData;
                    break;
            }

            // Null values such as a missing versionReference are left out of the JSON entirely
            // because of NullValueHandling.Ignore.
            return new
            {
                formFieldTemplateId = formFieldTemplate.FormFieldTemplateId,

                // metaData
                property = formFieldTemplate.Property,
                tags = formFieldTemplate.Tags,

                contentType = formFieldTemplate.ContentType,
                isMandatory = formFieldTemplate.IsMandatory,

                templateMetaData = metaData,
                versionReference = formFieldTemplate.VersionReference,
            };
        }

        #endregion

        /// <summary>
        /// Shared by Serialize and DeserializeJsMessage: property names are camelCased, null values
        /// are skipped, and enums are written as names rather than numbers.
        /// </summary>
        private static JsonSerializerSettings CamelCaseNames { get; } = new JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = {new StringEnumConverter()}
        };

        private string Serialize(object jsonObject)
        {
            return JsonConvert.SerializeObject(jsonObject, CamelCaseNames);
        }

        private T DeserializeJsMessage<T>(IJsMessage jsonMessage)
        {
            // A null message or empty data returns default(T), which is null for the message
            // class, and the pick filter then rejects it.
            string json = jsonMessage?.Data;
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            
            _logger.Trace("DeserializeJsMessage: json --> " + json);
            // Logged at trace level before parsing so the raw script payload can be seen when
            // deserialisation fails.
            return JsonConvert.DeserializeObject<T>(json, CamelCaseNames);
        }

        private void HandleRenderingException(Exception e)
        {
            _logger.Error(e);
            // WebViewRenderingException is wrapped as a Minor ViewerControlRenderingException with
            // the original as its inner exception. Any other exception is passed on unchanged.
            if (e is WebViewRenderingException we)
            {
                e = new ViewerControlRenderingException(we.Message, we,
                    RenderingExceptionSeverity.Minor);
            }

            // The full original exception has already been logged above, so the view model
            // receives either the wrapped exception or the original one.
            ViewModel.RenderingExceptionObserver.OnNext(e);
        }
    }
}
