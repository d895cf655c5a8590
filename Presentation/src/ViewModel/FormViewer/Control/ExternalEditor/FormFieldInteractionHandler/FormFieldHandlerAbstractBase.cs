/*
 * Shared base for form field interaction handlers. It holds the logger, template helper and value
 * setter resolver that subclasses use, and converts the dictionary of all field view models into
 * wrappers for the value setters. It also owns a composite disposable that subclasses can add to
 * and that is released when the handler is disposed. Subclasses implement HandleAsync for one
 * content type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Business.Contract.Helper.Field.Form;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler
{
	internal abstract class FormFieldHandlerAbstractBase : IFormFieldInteractionHandler, System.IDisposable
	{
		private readonly CompositeDisposable _disposables;
		
		private readonly ILogger _logger;
		private readonly IFormFieldTemplateHelper _fieldTemplateHelper;
		private readonly IFormFieldValueSetterResolver _formFieldValueSetterResolver;

		private bool _disposedValue;
		
		/// <summary>
		/// Subclasses register subscriptions here so they are released together with the handler.
		/// </summary>
		protected CompositeDisposable Disposables => _disposables;

		public FormFieldHandlerAbstractBase(
			ILogger logger,
			IFormFieldTemplateHelper fieldTemplateHelper,
			IFormFieldValueSetterResolver formFieldValueSetterResolver)
		{
			logger.AssertNotNull(nameof(logger));
			formFieldValueSetterResolver.AssertNotNull(nameof(formFieldValueSetterResolver));
			formFieldValueSetterResolver.AssertNotNull(nameof(formFieldValueSetterResolver));

			_disposables = new CompositeDisposable();
			
			_logger = logger;
			_fieldTemplateHelper = fieldTemplateHelper;
			_formFieldValueSetterResolver = formFieldValueSetterResolver;
		}
		
		protected ILogger Logger => _logger;
		
		protected IFormFieldTemplateHelper FieldTemplateHelper => _fieldTemplateHelper;
		
		protected IFormFieldValueSetterResolver FormFieldValueSetterResolver => _formFieldValueSetterResolver;
		
		/// <summary>
		/// The projection is lazy, so each enumeration calls ToFormFieldWrapper again on the
		/// dictionary's current values.
		/// </summary>
		protected IEnumerable<FormFieldWrapper> WrapAllFormFields(IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields)
		{
			return formFields.Values.Select(x => x.ToFormFieldWrapper());
		}

		public abstract Task<bool> HandleAsync(FormViewerFormFieldViewModel formField, FormViewerFieldBoxViewModel fieldBox, IReadOnlyDictionary<string, FormViewerFormFieldViewModel> formFields);

		#region IDisposable

		~FormFieldHandlerAbstractBase()
		{
			Dispose(false);
		}

		/// <summary>
		/// The _disposedValue flag makes repeated calls dispose the composite only once.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				_disposables.Dispose();

				_disposedValue = true;
			}
		}

		/// <summary>
		/// SuppressFinalize stops the finalizer from running after an explicit Dispose.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		
		#endregion
	}
}
