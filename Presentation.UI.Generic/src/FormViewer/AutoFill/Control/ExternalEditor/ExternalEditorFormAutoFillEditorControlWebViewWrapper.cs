/*
 * Drives a web view that shows a read-only auto-fill form editor: it pushes page images and
 * form-field data into the page as JSON through JavaScript calls, and turns field clicks coming
 * back as JS messages into behavior commands. InitAsync wires everything: once the view model has
 * both page templates and form fields, InitFormAsync sends locale, pages, display mode and fields,
 * then sets Initialized. Later form-field changes resend only the fields. The control is marked
 * loaded once the page reports load completion and Initialized is true. Each InitAsync call
 * replaces the previous subscriptions, while temp image files live until the wrapper is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Presentation.Contract.Manager;
using Presentation.Exceptions;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.FormViewer.AutoFill.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.UI.Generic.FormViewer.AutoFill.Control.ExternalEditor
{
	public class ExternalEditorFormAutoFillEditorControlWebViewWrapper : DisposableReactiveObject
	{
		private readonly ILogger _logger;
		private readonly IFormAutoFillEditorWebViewDelegate _webViewDelegate;
		private readonly IUserManager _userManager;
		private readonly ExternalFormAutoFillEditorControlViewModel _formAutoFillEditorControlViewModel;

		/// <summary>
		/// Shared by the ControlIsLoaded handler and the click filter; Replay(1).RefCount gives
		/// both one underlying subscription and hands a later subscriber the latest value.
		/// </summary>
		private IObservable<bool> _formInitialized;

		/// <summary>
		/// Holds the subscriptions made by the latest InitAsync; assigning a new value disposes the
		/// earlier set, and it is itself disposed with the wrapper.
		/// </summary>
		private readonly SerialDisposable _bindingSerialDisposables;

		public ExternalEditorFormAutoFillEditorControlWebViewWrapper(ILogger logger,
			ExternalFormAutoFillEditorControlViewModel formViewerControlViewModel,
			IFormAutoFillEditorWebViewDelegate webViewDelegate,
			IUserManager userManager)
		{
			logger.AssertNotNull(nameof(logger));
			formViewerControlViewModel.AssertNotNull(nameof(formViewerControlViewModel));
			webViewDelegate.AssertNotNull(nameof(webViewDelegate));
			userManager.AssertNotNull(nameof(userManager));

			_logger = logger;
			_formAutoFillEditorControlViewModel = formViewerControlViewModel;
			// Every web-view call in this class goes through this decorator, which is given an
			// observer that logs each reported WebViewDisposedException at debug level.
			_webViewDelegate = new FormAutoFillEditorWebViewDelegateWebViewDisposedExceptionCatcherDecorator(
				webViewDelegate, Observer.Create<WebViewDisposedException>(ex => { _logger.Debug(ex.ToString()); }));
			_userManager = userManager;

			_bindingSerialDisposables = new SerialDisposable().DisposeWith(Disposables);
		}

		private ExternalFormAutoFillEditorControlViewModel ViewModel => _formAutoFillEditorControlViewModel;

		/// <summary>
		/// Raises change notifications so the WhenAnyValue in InitAsync sees it; set to true only
		/// at the end of a fully successful InitFormAsync.
		/// </summary>
		[Reactive] private bool Initialized { get; set; }

		public async Task InitAsync()
		{
			try
			{
				// Replacing the serial disposable disposes the handlers from an earlier InitAsync,
				// so calling it again does not duplicate them.
				var bindingDisposables = new CompositeDisposable();
				_bindingSerialDisposables.Disposable = bindingDisposables;

				ViewModel.ControlIsLoaded = false;

				Initialized = false;

				_logger.Debug("Initialization...");

				await InitFormViewerAsync();

				// Waits until both properties are non-null and acts on the first such pair only,
				// running the full form setup; a failure reaches HandleRenderingException through
				// onError.
				this.WhenAnyValue(t => t.ViewModel.FormPageTemplates, h => h.ViewModel.FormFields,
					(t, h) => new {FormPageTemplates = t, FormFields = h})
					.Where(x => x.FormPageTemplates != null && x.FormFields != null).Take(1).Select(_ =>
						InitFormAsync().ToObservable()).Switch()
					.Subscribe(_ => { }, HandleRenderingException).DisposeWith(bindingDisposables);

				// Skip(1) drops the first non-null field list because InitFormAsync already sends
				// it. For example null, A, B: A is skipped and B is resent. Switch observes only
				// the latest send.
				this.WhenAnyValue(v => v.ViewModel.FormFields).Where(formFields => formFields != null).Skip(1).Select(
						formFields =>
							SetFormFieldsAsync(formFields).ToObservable()).Switch()
					.Subscribe(_ => { }, HandleRenderingException).DisposeWith(bindingDisposables);

				// CombineLatest emits only after the load message and an Initialized value have
				// both arrived, and yields true only when both hold.
				_formInitialized = _webViewDelegate.JsMessages("FormViewerLoadCompleted").Select(_ => true)
					.CombineLatest(this.WhenAnyValue(t => t.Initialized),
						(loaded, initialized) => loaded & initialized).Replay(1).RefCount();

				// Runs once, on the first true value: marks the control loaded and resets the
				// zoom.
				_formInitialized.Where(isInitialized => isInitialized).FirstAsync().Subscribe(isInitialized =>
				{
					ViewModel.ControlIsLoaded = true;

					_webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setZoom( { \"zoom\" : \"default\" } )");
				});

				// Only rendering exceptions are reported; other exceptions from the delegate are
				// ignored here.
				_webViewDelegate.Exceptions.Subscribe(ex =>
				{
					if (ex is WebViewRenderingException)
					{
						HandleRenderingException(ex);
					}
				}).DisposeWith(bindingDisposables);

				// SkipUntil opens on the first emission of _formInitialized, even a false one, so
				// clicks are dropped until the page has reported load completion.
				_webViewDelegate.JsMessages("FormViewerFormFieldClick").SkipUntil(_formInitialized)
					.Where(o => o != null).Select(DeserializeJsMessage<FormFieldSelectionMessage>)
					.Subscribe(x =>
					{
						// Empty data deserializes to null, which lands here as well.
						if (x == null || string.IsNullOrWhiteSpace(x.FormFieldTemplateId) ||
						    string.IsNullOrWhiteSpace(x.FormFieldBoxId))
						{
							_logger.Debug("Invalid form field selected.");

							return;
						}

						// Lookup is by template id alone; the box id is only required to be
						// non-empty.
						var formField = ViewModel.FormFields.FirstOrDefault(f =>
							f.FieldAttachement is IExternalFormAutoFillEditorFieldAttachement
							{
								FormFieldTemplateId: var id
							} && id == x.FormFieldTemplateId);
						if (formField == null)
						{
							_logger.Debug("Invalid form field selected.");

							return;
						}

						switch (formField.Behavior)
						{
							case INotCopiableFormFieldAutoFillBehavior notCopiableFormFieldAutoFillBehavior:
								// A field that cannot be copied only shows why.
								Observable.Return(Unit.Default).InvokeCommand(notCopiableFormFieldAutoFillBehavior
									.ShowNotCopiableReasonCommand);

								break;
							case ICopiableFormFieldAutoFillBehavior copiableFormFieldAutoFillBehavior:
								// Toggles the flag: if KeepOriginalValue is true, the command
								// receives false, and the reverse. Value-changed observers are
								// then notified.
								Observable.Return(!copiableFormFieldAutoFillBehavior.KeepOriginalValue).InvokeCommand(
									copiableFormFieldAutoFillBehavior.SetKeepOriginalValueCommand);

								ViewModel.ValueChangedObserver.OnNext(Unit.Default);

								break;
							default:
								_logger.Warn($"Unhandled behavior {formField.Behavior?.GetType()}");

								break;
						}
					}).DisposeWith(bindingDisposables);
			}
			catch (ObjectDisposedException exception)
			{
				// A disposed object during setup is only logged and is not reported as a rendering
				// failure, unlike any other exception.
				_logger.Error(exception);
			}
			catch (Exception e)
			{
				HandleRenderingException(e);
			}
		}

		private async Task InitFormViewerAsync()
		{
			// The web view must finish initializing before the event-handler script is evaluated.
			await _webViewDelegate.InitFormAutoFillEditorWebViewAsync();
			await _webViewDelegate.EvaluateJavaScriptAsync("setFormViewerEventHandler()");
		}

		private async Task InitFormAsync()
		{
			// Steps run strictly in sequence. If any step throws, Initialized stays false and the
			// control is never marked loaded.
			await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.setLocale( '" + _userManager.LoggedInUser.Locale + "' )");
			await SetPagesAsync(ViewModel.FormPageTemplates);

			await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setEditable(false)");
			await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setInactive({inactive: true })");

			await SetFormFieldsAsync(ViewModel.FormFields);
			Initialized = true;
		}

		private async Task SetPagesAsync(
			IEnumerable<FormViewerFormPageTemplateViewModel> pages)
		{
			// Pages are converted one after another in input order, each writing its image to a
			// temp file, and then sent in a single call as an object with a "pages" array.
			_logger.Debug("Setting pages...");

			var convertedPages = new List<object>();

			foreach (var formPageTemplate in pages)
			{
				convertedPages.Add(await ConvertFormPageTemplateAsync(formPageTemplate));
			}

			var serializedJsons = Serialize(new {pages = convertedPages});

			await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setPages( " + serializedJsons + " )");
		}

		private async Task SetFormFieldsAsync(
			IEnumerable<BaseFormAutoFillFieldViewModel> formFields)
		{
			// Sends two payloads: first every field, then only copiable fields with
			// KeepOriginalValue false as the modified set. Field boxes are flattened from each
			// external attachment; other fields add no boxes.
			_logger.Debug("Setting form fields...");

			// Conversions run concurrently; Task.WhenAll keeps results in input order, and fields
			// without an external attachment convert to null.
			var convertedFormFields = await Task.WhenAll(formFields.Select(ConvertFormFieldAsync));
			var serializedJsons = Serialize(new
			{
				fields = convertedFormFields,
				fieldBoxes = formFields.SelectMany(t =>
				{
					if (t.FieldAttachement is not IExternalFormAutoFillEditorFieldAttachement fieldAttachement)
					{
						return Enumerable.Empty<FormViewerFieldBoxViewModel>();
					}

					return fieldAttachement.FieldBoxes.Values;
				})
			});

			await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setFormFields( " + serializedJsons + " )");

			var modifiedFormFields = formFields.Where(f =>
				f.Behavior is ICopiableFormFieldAutoFillBehavior {KeepOriginalValue: false}).ToList();
		
			convertedFormFields = await Task.WhenAll(modifiedFormFields.Select(ConvertFormFieldAsync));
			serializedJsons = Serialize(new
			{
				fields = convertedFormFields,
				fieldBoxes = modifiedFormFields.SelectMany(t =>
				{
					if (t.FieldAttachement is not IExternalFormAutoFillEditorFieldAttachement fieldAttachement)
					{
						return Enumerable.Empty<FormViewerFieldBoxViewModel>();
					}

					return fieldAttachement.FieldBoxes.Values;
				})
			});

			await _webViewDelegate.EvaluateJavaScriptAsync("window.talreren.formViewer.setModifiedFormFields( " + serializedJsons + " )");
		}

		private void HandleRenderingException(Exception e)
		{
			// Logs first, then wraps a WebViewRenderingException in
			// ViewerControlRenderingException with the original as inner exception; any other
			// exception is forwarded unchanged.
			_logger.Error(e);

			if (e is WebViewRenderingException webViewRenderingException)
			{
				e = new ViewerControlRenderingException(webViewRenderingException.Message,
					webViewRenderingException);
			}

			ViewModel.RenderingExceptionObserver.OnNext(e);
		}

		private async Task<object> ConvertFormPageTemplateAsync(FormViewerFormPageTemplateViewModel formPageTemplate)
		{
			// imageUrl becomes an empty string when the page has no image or loader.
			var imageUrl = await CreateTempFileAsync(formPageTemplate.PageImage?.AsyncResourceLoader, Common.Contract.FileFormatType.Png);

			return new
			{
				pageNumber = formPageTemplate.Page,
				imageUrl = imageUrl,
				size = new
				{
					width = formPageTemplate.Width,
					height = formPageTemplate.Height
				}
			};
		}

		private async Task<string> CreateTempFileAsync(Func<Task<System.IO.Stream>> asyncImageLoader,
			Common.Contract.FileFormatType fileFormatType)
		{
			// Returns an empty string when the loader is missing or yields no task.
			var getImageTask = asyncImageLoader?.Invoke();
			if (getImageTask == null)
			{
				return String.Empty;
			}

			// The file name is a fresh GUID plus the format enum's name, for example "<guid>.Png".
			var localTempFile = await _webViewDelegate.CreateLocalTempFileFromStreamAsync(await getImageTask,
				() => $"{Guid.NewGuid().ToString()}.{fileFormatType}");

			// Tying the temp file to the wrapper's Disposables keeps its URL valid for as long as
			// the web view may load it.
			Disposables.Add(localTempFile);

			_logger.Debug("Creating temp form page at: " + localTempFile.LocalFilePath + "...");

			return localTempFile.Url;
		}

		private async Task<object> ConvertFormFieldAsync(BaseFormAutoFillFieldViewModel formField)
		{
			// Returns null for fields without an external attachment, which leaves null entries in
			// the fields array.
			if (formField?.FieldAttachement is not IExternalFormAutoFillEditorFieldAttachement fieldAttachement)
			{
				return null;
			}

			object templateMetaData = null;

			// Known content types are reduced to a fixed set of metadata properties; any other
			// type passes its metadata object through as it is.
			switch (fieldAttachement.ContentType)
			{
				case FormFieldTemplateContentType.Link:
					var linkFieldTemplateMetaData = fieldAttachement.TemplateMetaData as ILinkFieldTemplateMetaData;
					templateMetaData = new
					{
						hasDocuments = linkFieldTemplateMetaData.HasDocuments,
						hasItems = linkFieldTemplateMetaData.HasItems,
						linkFormat = Convert(linkFieldTemplateMetaData.LinkFormat),
						weighting = linkFieldTemplateMetaData.Weighting,
						placeholder = linkFieldTemplateMetaData.Placeholder
					};

					break;
				case FormFieldTemplateContentType.List:
					var listFieldTemplateMetaData = fieldAttachement.TemplateMetaData as IListFieldTemplateMetaData;
					templateMetaData = new
					{
						multiLine = listFieldTemplateMetaData.MultiLine,
						parentFormFieldTemplateId = listFieldTemplateMetaData.ParentFormFieldTemplate?.Id ?? string.Empty,
						presetId = listFieldTemplateMetaData.Preset?.Id ?? string.Empty,
						sourceType = listFieldTemplateMetaData.SourceType,
						weighting = listFieldTemplateMetaData.Weighting,
						placeholder = listFieldTemplateMetaData.Placeholder
					};

					break;
				case FormFieldTemplateContentType.ReadOnlyImage:
					var readOnlyImageFieldTemplateData = fieldAttachement.TemplateMetaData as IReadOnlyImageFieldTemplateMetaData;
					templateMetaData = new
					{
						presetId = readOnlyImageFieldTemplateData.Preset?.Id ?? string.Empty,
						weighting = readOnlyImageFieldTemplateData.Weighting,
						placeholder = readOnlyImageFieldTemplateData.Placeholder
					};

					break;
				case FormFieldTemplateContentType.ReadOnlyText:
					var readOnlyTextFieldTemplateData = fieldAttachement.TemplateMetaData as IReadOnlyTextFieldTemplateMetaData;
					templateMetaData = new
					{
						multiLine = readOnlyTextFieldTemplateData.MultiLine,
						presetId = readOnlyTextFieldTemplateData.Preset?.Id ?? string.Empty,
						weighting = readOnlyTextFieldTemplateData.Weighting,
						placeholder = readOnlyTextFieldTemplateData.Placeholder
					};

					break;
				default:
					templateMetaData = fieldAttachement.TemplateMetaData;

					break;
			}

			return new
			{
				formFieldTemplateId = fieldAttachement.FormFieldTemplateId,
				tags = fieldAttachement.Tags,
				contentType = fieldAttachement.ContentType,
				isMandatory = fieldAttachement.IsMandatory,
				templateMetaData = templateMetaData,
				stringValue = await formField.GetFieldStringValueAsync(),
			};
		}

		private string Serialize(object jsonObject)
		{
			// Produces camel-case property names, omits null properties and writes enums by name.
			// For example, FormFieldTemplateId becomes "formFieldTemplateId", and ContentType
			// becomes its enum name as a string.
			return JsonConvert.SerializeObject(jsonObject, CamelCaseNames);
		}

		private T DeserializeJsMessage<T>(IJsMessage jsonMessage)
		{
			// A null message or empty data yields default, which is null for the message class.
			var json = jsonMessage?.Data;
			if (string.IsNullOrEmpty(json))
			{
				return default;
			}

			_logger.Trace("DeserializeJsMessage: json --> " + json);

			return JsonConvert.DeserializeObject<T>(json, CamelCaseNames);
		}

		private static JsonSerializerSettings CamelCaseNames { get; } = new JsonSerializerSettings
		{
			ContractResolver = new CamelCasePropertyNamesContractResolver(), NullValueHandling = NullValueHandling.Ignore, Converters = new List<JsonConverter>
			{
				new StringEnumConverter()
			}
		};

		private static string Convert(LinkFormat linkFormat)
		{
			// Maps each known format to a lowercase keyword; any other value maps to an empty
			// string.
			switch (linkFormat)
			{
				case LinkFormat.Combined:
					return "combined";
				case LinkFormat.Separate:
					return "separate";
				case LinkFormat.Blank:
					return "blank";
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Shape of the click payload read by DeserializeJsMessage; IsClick is not read in this
		/// class.
		/// </summary>
		class FormFieldSelectionMessage
		{
			public string FormFieldTemplateId { get; set; }
			public string FormFieldBoxId { get; set; }
			public bool IsClick { get; set; }
		}
		
		/// <summary>
		/// Extends the generic decorator with the one extra method of the form auto-fill delegate,
		/// routing it through the same base helper as the other calls.
		/// </summary>
		private class FormAutoFillEditorWebViewDelegateWebViewDisposedExceptionCatcherDecorator :
			WebViewDelegateWebViewDisposedExceptionCatcherDecorator<IFormAutoFillEditorWebViewDelegate>,
			IFormAutoFillEditorWebViewDelegate
		{
			public FormAutoFillEditorWebViewDelegateWebViewDisposedExceptionCatcherDecorator(
				IFormAutoFillEditorWebViewDelegate innerWebViewDelegate, IObserver<WebViewDisposedException> webViewDisposedExceptionObserver = null)
				: base(innerWebViewDelegate, webViewDisposedExceptionObserver)
			{
			}

			public Task InitFormAutoFillEditorWebViewAsync() =>
				ExecuteAndReturnCatchingObjectDisposedExceptionAsync(WebViewDelegate.InitFormAutoFillEditorWebViewAsync);
		}
	}
}
