/*
 * Connects an external-editor form view model to a web view that hosts a script-driven form
 * viewer, in both directions. InitAsync first starts the web view and registers its event handler,
 * then sets up reactive pipelines. One set pushes view-model state (pages, fields, focus,
 * editability, status, changed values) into the page as camel-case JSON inside evaluated script
 * calls. Another set turns the page's JS messages for field clicks, hyperlink clicks and camera
 * moves into view-model commands or properties. Most pipelines wait on _formInitialized, and the
 * subscriptions made by one InitAsync call are grouped so a later call replaces them.
 */
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Presentation.Contract.Manager;
using Presentation.Exceptions;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.Contract.WebView;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;
using IO = System.IO;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.HyperlinkInteractionHandler;

namespace Presentation.UI.Generic.FormViewer.Control.ExternalEditor
{
	/// <summary>
	/// Temp page images and the binding SerialDisposable are added to the inherited Disposables, so
	/// they stay alive until the wrapper itself is disposed.
	/// </summary>
	public class ExternalEditorFormViewerControlWebViewWrapper : DisposableReactiveObject
	{
		private readonly ILogger _logger;

		/// <summary>
		/// Holds the disposed-exception decorator built in the constructor, not the injected
		/// delegate, so every script call and message stream below goes through that decorator.
		/// </summary>
		private readonly IFormViewerWebViewDelegate _webViewDelegate;
		private readonly IUserManager _userManager;
		private readonly ExternalEditorFormViewerControlViewModel _formViewerControlViewModel;

		/// <summary>
		/// Rebuilt on each InitAsync call and shared by the focus, editability, click and camera
		/// pipelines through Replay/RefCount.
		/// </summary>
		private IObservable<bool> _formInitialized;

		/// <summary>
		/// Owns the CompositeDisposable of the current InitAsync call; assigning a new one disposes
		/// the previous set.
		/// </summary>
		private readonly SerialDisposable _bindingSerialDisposables;

		/// <summary>
		/// Payload of the FormViewerFormFieldClick message; IsClick true becomes a Primary
		/// interaction and false becomes a Secondary one.
		/// </summary>
		private class FormFieldSelectionMessage
		{
			public string FormFieldTemplateId { get; set; }
			public string FormFieldBoxId { get; set; }
			public bool IsClick { get; set; }
		}

		/// <summary>
		/// Payload of the FormViewerHyperlinkClick message; it identifies the field box the same
		/// way as a field click and also carries the link target.
		/// </summary>
		private class FormViewerHyperlinkSelectionMessage
		{
			public string FormFieldTemplateId { get; set; }
			public string FormFieldBoxId { get; set; }
			public string Url { get; set; }
			public bool IsClick { get; set; }
		}

		/// <summary>
		/// The JsonProperty attributes fix the keys to x, y and zoom. Because the class implements
		/// IFormViewerCameraInfo, a deserialized instance can be stored straight into
		/// ViewModel.CameraInfo.
		/// </summary>
		private class CameraInfo : IFormViewerCameraInfo
		{
			[JsonProperty( "x" )]
			public double X { get; set; }

			[JsonProperty( "y" )]
			public double Y { get; set; }

			[JsonProperty( "zoom" )]
			public double Zoom { get; set; }
		}

		/// <summary>
		/// Adds the form-viewer-specific init call to the generic decorator and routes it through
		/// the base class's catching helper, as the base does for the other delegate calls.
		/// </summary>
		private class FormViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator
			: WebViewDelegateWebViewDisposedExceptionCatcherDecorator<IFormViewerWebViewDelegate>, IFormViewerWebViewDelegate
		{
			public FormViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator( IFormViewerWebViewDelegate innerWebViewDelegate,
			                                                                          IObserver<WebViewDisposedException> webViewDisposedExceptionObserver = null )
				: base( innerWebViewDelegate, webViewDisposedExceptionObserver )
			{
			}

			public Task InitFormViewerWebViewAsync()
			{
				return ExecuteAndReturnCatchingObjectDisposedExceptionAsync( new Func<Task>( WebViewDelegate.InitFormViewerWebViewAsync ) );
			}
		}

		public ExternalEditorFormViewerControlWebViewWrapper( ILogger         logger,
		                                                      ExternalEditorFormViewerControlViewModel formViewerControlViewModel,
		                                                      IFormViewerWebViewDelegate webViewDelegate,
		                                                      IUserManager    userManager )
		{
			logger.AssertNotNull( nameof( logger ) );
			formViewerControlViewModel.AssertNotNull(nameof(formViewerControlViewModel));
			webViewDelegate.AssertNotNull( nameof( webViewDelegate ) );
			userManager.AssertNotNull( nameof( userManager ) );

			_logger = logger;
			_formViewerControlViewModel = formViewerControlViewModel;
			// Any WebViewDisposedException that the decorator reports to this observer is only
			// logged at debug level and does not reach the rendering-error path.
			_webViewDelegate = new FormViewerWebViewDelegateWebViewDisposedExceptionCatcherDecorator(
				webViewDelegate,
				Observer.Create<WebViewDisposedException>( ex => _logger.Debug( ex.ToString() ) ) );
			_userManager = userManager;

			// Disposing the wrapper also disposes whichever binding set is current.
			_bindingSerialDisposables = new SerialDisposable().DisposeWith( Disposables );
		}

		private ExternalEditorFormViewerControlViewModel ViewModel => _formViewerControlViewModel;

		/// <summary>
		/// The Fody [Reactive] attribute weaves change notification into this property, so
		/// WhenAnyValue in _formInitialized sees it change. InitAsync resets it to false, and it
		/// turns true only at the end of InitFormAsync.
		/// </summary>
		[Reactive]
		private bool Initialized { get; set; }

		public async Task InitAsync()
		{
			try
			{
				// Replacing the serial disposable's content first tears down the pipelines from
				// any earlier InitAsync, so a re-initialization does not leave duplicate
				// subscriptions.
				var bindingDisposables = new CompositeDisposable();
				_bindingSerialDisposables.Disposable = bindingDisposables;

				// Stays false until the first time _formInitialized yields true inside this call.
				ViewModel.ControlIsLoaded = false;

				Initialized = false;
				_logger.Debug("Initialization...");

				// Intialize browser
				await InitFormViewerAsync();

				#region -------------------------- Set form viewer ------------------------------

				// This only logs reload requests; nothing else in this class acts on
				// ReloadFormViewer.
				this.WhenAnyObservable( x => x.ViewModel.ReloadFormViewer )
				    .Subscribe( _ =>
				                {
					                _logger.Info( "Formviewer reloading initiated..." );
				                } )
				    .DisposeWith( bindingDisposables );

				// Refresh the form viewer form in case of a change
				this.WhenAnyValue( v => v.ViewModel.FormPageTemplates,
				                   v => v.ViewModel.FormFields,
				                   ( t, h ) => new
				                               {
					                               FormPageTemplates = t,
					                               FormFields = h
				                               } )
				    .Where( x => x.FormPageTemplates != null && x.FormFields != null )
				    .Select( _ => InitFormAsync().ToObservable() )
				    .Switch()
				    .Subscribe( _ => { }, HandleRenderingException )
				    .DisposeWith( bindingDisposables );

				// Each FormViewerLoadCompleted message maps to true. CombineLatest emits only
				// after both sources have produced a value, and the result is true only when the
				// page has loaded and Initialized is set. For example, load completes while
				// Initialized is false, giving false; then InitFormAsync finishes, giving true.
				// Replay(1).RefCount shares one subscription to the message stream and gives late
				// subscribers the latest combined value.
				_formInitialized = _webViewDelegate.JsMessages( "FormViewerLoadCompleted" )
				                                   .Select( _ => true )
				                                   .CombineLatest( this.WhenAnyValue( t => t.Initialized ),
				                                                   ( loaded, initialized ) => loaded && initialized )
				                                   .Replay( 1 )
				                                   .RefCount();
				#endregion

				#region -------------------------- Focus on field -----------------------------------

				// A focus request made before the form is ready is kept by CombineLatest and
				// applied once _formInitialized turns true. Switch drops the result of an older
				// focus call when a newer request arrives.
				this.WhenAnyObservable( x => x.ViewModel.FieldToFocusOnObservable )
				    .CombineLatest( _formInitialized, ( field, controlIsInitialized ) => new
				                                                                         {
					                                                                         Field = field,
					                                                                         IsInitialized = controlIsInitialized
				                                                                         } )
				    .Where( x => x.IsInitialized )
				    .Select( x => FocusOnFieldAsync( x.Field ).ToObservable() )
				    .Switch()
				    .Subscribe( _ => { }, HandleRenderingException )
				    .DisposeWith( bindingDisposables );

				#endregion

				#region -------------------------- Toggle editability of page -----------------------------------

				// FirstAsync makes this block run once, on the first true value. The editability,
				// status and value-update pipelines are therefore set up only after the form,
				// pages and fields are already in the page.
				_formInitialized.AsObservable()
				                .Where( isInitialized => isInitialized )
				                .FirstAsync()
				                .Subscribe( _ => { ViewModel.ControlIsLoaded = true;

				                                   // Restores the camera last reported by
				                                   // FormViewerCameraChange messages. Without a stored
				                                   // camera, the page falls back to its default zoom.
				                                   if ( ViewModel.CameraInfo != null )
				                                   {
				                                       SetCameraInfoAsync( ViewModel.CameraInfo );
				                                   }
				                                   else
				                                   {
					                                   // Zoom to default
					                                   _webViewDelegate.EvaluateJavaScriptAsync( "window.talreren.formViewer.setZoom( { \"zoom\" : \"default\" } )" );
				                                   }

				                                   // An editable form maps to null, which
				                                   // NullValueHandling.Ignore leaves out, so the page
				                                   // receives {}. A read-only form sends
				                                   // {"isEditable":false}.
				                                   this.WhenAnyValue( v => v.ViewModel.IsEditable )
				                                       .Select( x => x ? ( bool? ) null : false )
				                                       .Select( s => SetFormEditabilityAsync( s ).ToObservable() )
				                                       .Switch()
				                                       .Subscribe( _ => { }, HandleRenderingException )
				                                       .DisposeWith( bindingDisposables );
				                                   // Pushes the current status each time
				                                   // LatestFormStatus changes; Switch ignores the
				                                   // result of a call that a newer status has
				                                   // superseded.
				                                   this.WhenAnyValue( v => v.ViewModel.LatestFormStatus )
				                                       .Select( s => SetFormStatusAsync( s ).ToObservable() )
				                                       .Switch()
				                                       .Subscribe( _ => { }, HandleRenderingException )
				                                       .DisposeWith( bindingDisposables );

				                                   // Update form fields on value change
				                                   ViewModel.FormFields.Values.AsObservableChangeSet()
				                                            .StartWithEmpty()
				                                            .WhenPropertyChanged( x => x.Value )
				                                            .Buffer( TimeSpan.FromMilliseconds( 250 ) )
				                                            .Where( buffer => buffer.Any() )
				                                            .ObserveOn( RxApp.MainThreadScheduler )
				                                            .Subscribe( buffer => UpdateFormFieldsAsync( buffer.Select( b => b.Sender )
				                                                                                               .ToList() ),
				                                                        HandleRenderingException )
				                                            .DisposeWith( bindingDisposables );
				                               } );

				#endregion

				// Only WebViewRenderingException instances from the delegate's exception stream
				// are reported; other exception types are ignored here.
				_webViewDelegate.Exceptions
				                .Subscribe( ex =>
				                            {
					                            if ( ex is WebViewRenderingException )
					                            {
						                            HandleRenderingException( ex );
					                            }
				                            } )
				                .DisposeWith( bindingDisposables );

				#region -------------------------- Form field click -----------------------------------

				// SkipUntil drops clicks until _formInitialized produces its first value. A
				// message is turned into a selection only if both ids are non-blank, the template
				// id is found in FormFields and the box id is found in that field's FieldBoxes;
				// otherwise a debug line is logged and the message is discarded.
				_webViewDelegate.JsMessages( "FormViewerFormFieldClick" )
				                .SkipUntil( _formInitialized )
				                .Where( o => o != null )
				                .Select( DeserializeJsMessage<FormFieldSelectionMessage> )
				                .Select( x =>
				                         {
					                         if ( x != null                                           &&
					                              !string.IsNullOrWhiteSpace( x.FormFieldTemplateId ) &&
					                              !string.IsNullOrWhiteSpace( x.FormFieldBoxId )      &&
					                              ViewModel.FormFields.TryGetValue( x.FormFieldTemplateId, out var formField ) &&
					                              formField.FieldBoxes.TryGetValue( x.FormFieldBoxId, out var fieldBox ) )
					                         {
						                         return new FormFieldSelection( formField, fieldBox,
						                                                        x.IsClick
							                                                        ? FormFieldInteractionType.Primary
							                                                        : FormFieldInteractionType.Secondary );
					                         }

					                         this._logger.Debug( "Invalid form field selected." );
					                         return null;
				                         } )
				                .Where( x => x != null )
				                .InvokeCommand( this, t => t.ViewModel.SelectFieldCommand )
				                .DisposeWith( bindingDisposables );

				#endregion

				#region -------------------------- Hyperlink click -----------------------------------

				// Uses the same id validation and discarding as the field-click pipeline. The Url
				// is passed to the selection as it was received.
				_webViewDelegate.JsMessages( "FormViewerHyperlinkClick" )
				                .SkipUntil( _formInitialized )
				                .Where( o => o != null )
				                .Select( DeserializeJsMessage<FormViewerHyperlinkSelectionMessage> )
				                .Select( x =>
				                         {
					                         if ( x != null                                           &&
					                              !string.IsNullOrWhiteSpace( x.FormFieldTemplateId ) &&
					                              !string.IsNullOrWhiteSpace( x.FormFieldBoxId )      &&
					                              ViewModel.FormFields.TryGetValue( x.FormFieldTemplateId, out var formField ) &&
					                              formField.FieldBoxes.TryGetValue( x.FormFieldBoxId, out var fieldBox ) )
					                         {
						                         return new HyperlinkSelection( formField, fieldBox, x.Url,
						                                                        x.IsClick
							                                                        ? HyperlinkInteractionType.Primary
							                                                        : HyperlinkInteractionType.Secondary );
					                         }

					                         this._logger.Debug( "Invalid hyperlink selected." );
					                         return null;
				                         } )
				                .Where( x => x != null )
				                .InvokeCommand( this, t => t.ViewModel.SelectHyperlinkCommand )
				                .DisposeWith( bindingDisposables );

				#endregion

				#region -------------------------- Form viewer camera change -----------------------------------

				// Keeps the viewer's latest camera in the view model, where a later initialization
				// reads it back through SetCameraInfoAsync.
				_webViewDelegate.JsMessages( "FormViewerCameraChange" )
				                .SkipUntil( _formInitialized )
				                .Where( d => d != null )
				                .Select( DeserializeJsMessage<CameraInfo> )
				                .Subscribe( d => ViewModel.CameraInfo = d )
				                .DisposeWith( bindingDisposables );

				#endregion
			}
			catch ( ObjectDisposedException ex )
			{
				// A disposed web view during initialization is only logged and is not reported as
				// a rendering error.
				_logger.Error( ex );
			}
			catch ( Exception ex )
			{
				// Any other failure during setup is logged and passed to the view model's
				// rendering-exception observer.
				HandleRenderingException( ex );
			}
		}

		/// <summary>
		/// The web view must be initialized before the event-handler script is evaluated, and
		/// InitAsync awaits both steps before subscribing to any JS messages.
		/// </summary>
		private async Task InitFormViewerAsync()
		{
			await _webViewDelegate.InitFormViewerWebViewAsync();
			await _webViewDelegate.EvaluateJavaScriptAsync( "setFormViewerEventHandler()" );
		}

		/// <summary>
		/// Sets the locale, then the form, pages and fields, in that order. Initialized becomes
		/// true only after all of them have completed; if any step throws, it stays false and
		/// _formInitialized never turns true for this load.
		/// </summary>
		private async Task InitFormAsync()
		{
			// The locale's ToString text is placed inside single quotes as a string literal
			// argument.
			await _webViewDelegate.EvaluateJavaScriptAsync( "window.talreren.setLocale( '" + _userManager.LoggedInUser.Locale.ToString() + "' )" );

			await SetFormAsync();
			await SetPagesAsync( ViewModel.FormPageTemplates );
			await SetFormFieldsAsync( ViewModel.FormFields.Values );

			Initialized = true;
		}

		private async Task SetFormAsync()
		{
			_logger.Debug( "Setting form..." );

			// Sends only the id, template id and title of the form.
			var serializedForm = Serialize( new { form = ConvertForm( ViewModel.FormViewModel ) } );
			await _webViewDelegate.EvaluateJavaScriptAsync( "window.talreren.formViewer.setForm( " + serializedForm + " )" );
		}

		private async Task SetPagesAsync( IEnumerable<FormViewerFormPageTemplateViewModel> pages )
		{
			_logger.Debug( "Setting pages..." );
			// Pages are converted one at a time in input order, and each conversion may write a
			// temp image file before the next page starts.
			var convertedPages = new List<object>();
			foreach ( var formPageTemplate in pages )
			{
				convertedPages.Add( await ConvertFormPageTemplateAsync( formPageTemplate ) );
			}

			var serializedPages = Serialize( new { pages = convertedPages } );
			await _webViewDelegate.EvaluateJavaScriptAsync( "window.talreren.formViewer.setPages( " + serializedPages + " )" );
		}

		/// <summary>
		/// A null camera sends nothing, so the viewer keeps its current view.
		/// </summary>
		private async Task SetCameraInfoAsync( IFormViewerCameraInfo cameraInfo )
		{
			if ( cameraInfo == null )
			{
				return;
			}

			var arg = Serialize( new { x = cameraInfo.X,
			                           y = cameraInfo.Y,
			                           zoom = cameraInfo.Zoom } );
			_logger.Trace( "Setting camera info: " + arg + "..." );
			await _webViewDelegate.EvaluateJavaScriptAsync( "setFormViewerCameraInfo({cameraInfo: " + arg + " });" );
		}

		/// <summary>
		/// Focusing a field only switches the viewer to that field's page.
		/// </summary>
		private Task FocusOnFieldAsync( FormFieldTemplateWrapper formFieldTemplateWrapper )
		{
			return SetPageNumberAsync( formFieldTemplateWrapper.Page );
		}

		private async Task SetPageNumberAsync( int pageNumber )
		{
			_logger.Trace( $"Setting page number: {pageNumber}..." );
			// Doubled braces in the interpolated string produce literal braces; page 3 becomes
			// setPageNumber({pageNumber: 3 });.
			await _webViewDelegate.EvaluateJavaScriptAsync( $"window.talreren.formViewer.setPageNumber({{pageNumber: {pageNumber} }});" );
		}

		private async Task SetFormFieldsAsync( IEnumerable<FormViewerFormFieldViewModel> formFields )
		{
			_logger.Debug( "Setting form fields..." );
			// Waits until every field's Value has been non-null at least once. A field whose value
			// never arrives keeps this call from completing, so no fields are sent.
			await Task.WhenAll( formFields.Select( x => x.WhenAnyValue( y => y.Value )
			                                              .Where( z => z != null )
			                                              .FirstAsync()
			                                              .ToTask() )
			                              .ToArray() );

			// formFieldTemplates holds one converted entry per field, and formFields is a flat
			// list of the boxes from all fields together.
			var serializedFormFields = Serialize( new
			                                      {
				                                      formFieldTemplates = formFields
				                                             .Select( ConvertFormField ),
				                                      formFields = formFields.SelectMany( t => t.FieldBoxes.Values )
			                                      } );

			await _webViewDelegate.EvaluateJavaScriptAsync( "window.talreren.formViewer.setFormFields( " + serializedFormFields + " )" );
		}

		private async Task SetFormEditabilityAsync( bool? isEditable )
		{
			_logger.Debug( "Setting editability..." );
			// A null isEditable is left out of the JSON, producing an empty object.
			await _webViewDelegate.EvaluateJavaScriptAsync( "window.talreren.formViewer.setEditable( " + Serialize( new { isEditable } ) + " )" );
		}

		/// <summary>
		/// Each buffered change sends only the template id and the new value. For example, two
		/// edits within one 250 ms window produce a single call with two entries, and a field
		/// edited twice in that window appears twice.
		/// </summary>
		private async Task UpdateFormFieldsAsync( IList<FormViewerFormFieldViewModel> formFields )
		{
			_logger.Debug( $"Updating {formFields.Count} form fields..." );
			var serializedFormFields = Serialize( formFields.Select( formField => new
			                                                                      {
				                                                                      formFieldTemplate = new { formFieldTemplateId = formField.FormFieldTemplateId },
				                                                                      formField         = new { value = formField.Value }
			                                                                      } ) );

			await _webViewDelegate.EvaluateJavaScriptAsync( "updateFormFields( {formFields: " + serializedFormFields + " })" );
		}

		private async Task SetFormStatusAsync( FormViewerFormStatusViewModel state )
		{
			_logger.Debug( "Setting form status..." );
			// The single current status is wrapped in a one-element formStatusHistories array.
			var serializedFormStatus = Serialize( new
			                                      {
				                                      formStatusHistories = new[]
				                                                            {
					                                                            ConvertFormStatus( state )
				                                                            }
			                                      }
			                                    );
			await _webViewDelegate.EvaluateJavaScriptAsync( "window.talreren.formViewer.setFormStatusHistories( " + serializedFormStatus + " )" );
		}

		/// <summary>
		/// Every error is logged first. A WebViewRenderingException is wrapped in a
		/// ViewerControlRenderingException that keeps its message and the original as the inner
		/// exception; any other exception is forwarded unchanged.
		/// </summary>
		private void HandleRenderingException( Exception e )
		{
			_logger.Error( e );

			if ( e is WebViewRenderingException renderingException )
			{
				e = new ViewerControlRenderingException( renderingException.Message, renderingException );
			}

			ViewModel.RenderingExceptionObserver.OnNext( e );
		}

		private object ConvertForm( FormViewerFormViewModel form )
		{
			return new
			       {
				       id               = form.Id,
				       formTemplateId   = form.FormTemplateId,
				       title            = form.Title
			       };
		}

		private async Task<object> ConvertFormPageTemplateAsync( FormViewerFormPageTemplateViewModel formPageTemplate )
		{
			// A page with no image gets an empty string in place of a file URL.
			var backgroundPath = formPageTemplate.PageImage == null
				                     ? string.Empty
				                     : await this.CreateTempFileAsync( formPageTemplate.PageImage.AsyncResourceLoader, formPageTemplate.PageImage.FileFormatType );

			// These property names are already camel case, so the serializer sends them as
			// written.
			return new
			       {
				       page           = formPageTemplate.Page,
				       width          = formPageTemplate.Width,
				       height         = formPageTemplate.Height,
				       paperWidth     = formPageTemplate.PaperWidth,
				       paperHeight    = formPageTemplate.PaperHeight,
				       backgroundPath = backgroundPath
			       };
		}

		/// <summary>
		/// Returns an empty string when there is no loader or the loader returns no task. Otherwise
		/// the stream is written to a temp file named with a new GUID and the enum name of the file
		/// format as its extension.
		/// </summary>
		private async Task<string> CreateTempFileAsync( Func<Task<IO.Stream>> asyncImageLoader, FileFormatType fileFormatType )
		{
			var imageStreamTask = asyncImageLoader?.Invoke();
			if ( imageStreamTask == null )
			{
				return string.Empty;
			}

			var imageStream = await imageStreamTask;
			var tempFile = await _webViewDelegate.CreateLocalTempFileFromStreamAsync( imageStream,
			                                                                          () =>
			                                                                          {
				                                                                          return $"{Guid.NewGuid().ToString()}.{fileFormatType}";
			                                                                          } );
			// The temp file is disposed together with the wrapper, so its URL stays valid for the
			// viewer's lifetime.
			this.Disposables.Add( tempFile );

			_logger.Debug( "Creating temp form page at: " + tempFile.LocalFilePath + "..." );

			// The page receives the file's Url rather than its local path; the local path is only
			// logged.
			return tempFile.Url;
		}

		private object ConvertFormStatus( FormViewerFormStatusViewModel formStatus )
		{
			return new
			       {
				       conditionalEditing   = formStatus.ConditionalEditing,
				       editableFormFieldTags = formStatus.EditableFormFieldTags,
				       isDraft              = formStatus.IsDraft,
				       isInitial            = formStatus.IsInitial,
				       isPassed             = formStatus.IsPassed,
				       isTerminal           = formStatus.IsTerminal
			       };
		}

		/// <summary>
		/// Builds the metadata for each content type with its own prefixed key names, such as
		/// listMultiLine or textPresetId. Optional parent or preset ids default to an empty string.
		/// Any other content type passes its TemplateMetaData object through unchanged.
		/// </summary>
		private object ConvertFormField( FormViewerFormFieldViewModel formField )
		{
			object templateMetaData = null;
			switch (formField.ContentType)
			{
				case FormFieldTemplateContentType.Link:
					var linkFormFieldMetaData = formField.TemplateMetaData as ILinkFieldTemplateMetaData;
					templateMetaData = new
					{
						linkHasDocuments = linkFormFieldMetaData.HasDocuments,
						linkHasItems = linkFormFieldMetaData.HasItems,
						linkFormat = Convert(linkFormFieldMetaData.LinkFormat),
						weighting = linkFormFieldMetaData.Weighting,
						placeholder = linkFormFieldMetaData.Placeholder
					};
					break;
				case FormFieldTemplateContentType.List:
					var listFormFieldMetaData = formField.TemplateMetaData as IListFieldTemplateMetaData;
					templateMetaData = new
					{
						listMultiLine = listFormFieldMetaData.MultiLine,
						listParentFormFieldId = listFormFieldMetaData.ParentFormFieldTemplate?.Id??string.Empty,
						listPresetId = listFormFieldMetaData.Preset?.Id ?? string.Empty,
						listSourceType = listFormFieldMetaData.SourceType,
						weighting = listFormFieldMetaData.Weighting,
						placeholder = listFormFieldMetaData.Placeholder
					};
					break;
				case FormFieldTemplateContentType.ReadOnlyImage:
					var readOnlyImageFormFieldmetaData = formField.TemplateMetaData as IReadOnlyImageFieldTemplateMetaData;
					templateMetaData = new
					{
						imagePresetId = readOnlyImageFormFieldmetaData.Preset?.Id ?? string.Empty,
						weighting = readOnlyImageFormFieldmetaData.Weighting,
						placeholder = readOnlyImageFormFieldmetaData.Placeholder
					};
					break;
				case FormFieldTemplateContentType.ReadOnlyText:
					var readOnlyTextFormFieldMetaData = formField.TemplateMetaData as IReadOnlyTextFieldTemplateMetaData;
					templateMetaData = new
					{
						textMultiLine = readOnlyTextFormFieldMetaData.MultiLine,
						textPresetId = readOnlyTextFormFieldMetaData.Preset?.Id ?? string.Empty,
						weighting = readOnlyTextFormFieldMetaData.Weighting,
						placeholder = readOnlyTextFormFieldMetaData.Placeholder
					};
					break;
				default:
					// Raw metadata is serialized with the same camel-case, null-omitting settings
					// as the rest of the payload.
					templateMetaData = formField.TemplateMetaData;
					break;
			}

			return new
			       {
				       formFieldTemplateId = formField.FormFieldTemplateId,
				       tags                = formField.Tags,
				       contentType         = formField.ContentType,
				       isMandatory         = formField.IsMandatory,
				       templateMetaData,
				       value               = formField.Value
			       };
		}

		/// <summary>
		/// All outgoing JSON goes through this method so that every script call uses the same
		/// naming and null rules.
		/// </summary>
		private string Serialize( object jsonObject )
		{
			return JsonConvert.SerializeObject( jsonObject, CamelCaseNames );
		}

		/// <summary>
		/// Property names are converted to camel case, null values are left out, and enums are
		/// written as their names; for example, ContentType Link becomes "Link". LinkFormat is
		/// mapped separately by Convert to lower-case text.
		/// </summary>
		private static JsonSerializerSettings CamelCaseNames { get; } = new JsonSerializerSettings
		                                                                {
			                                                                ContractResolver = new CamelCasePropertyNamesContractResolver(),
			                                                                NullValueHandling = NullValueHandling.Ignore,
			                                                                Converters = { new StringEnumConverter() }
		                                                                };

		/// <summary>
		/// A null message or empty Data returns default(T), which is null for the message classes
		/// here. Otherwise the raw JSON is logged at trace level and deserialized with the shared
		/// settings.
		/// </summary>
		private T DeserializeJsMessage<T>( IJsMessage jsonMessage )
		{
			var json = jsonMessage?.Data;

			if ( string.IsNullOrEmpty( json ) )
			{
				return default;
			}

			_logger.Trace( "DeserializeJsMessage: json --> " + json );
			return JsonConvert.DeserializeObject<T>( json, CamelCaseNames );
		}

		/// <summary>
		/// Maps the three known formats to lower-case strings; any other value becomes an empty
		/// string.
		/// </summary>
		private static string Convert( LinkFormat linkFormat )
		{
			switch (linkFormat)
			{
				case LinkFormat.Combined:
					return "combined";
				case LinkFormat.Separate:
					return "separate";
				case LinkFormat.Blank:
					return "blank";
			}

			return string.Empty;
		}
	}
}
