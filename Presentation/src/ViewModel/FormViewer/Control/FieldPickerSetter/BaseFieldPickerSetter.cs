using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.FormViewer.FormFieldValueSetter;

namespace Presentation.ViewModel.FormViewer.Control.FieldPickerSetter
{
    /**
     * A picker setter allows to set a field value using a picker dialog which can have different ways and forms to select
     * or enter data, e.g. a date picker for date fields with a date or a group/user picker dialog for choosing users.
     */
    public abstract class BaseFieldPickerSetter : IFieldPickerSetter
    {
        private CompositeDisposable _disposables;

        private readonly ILogger _logger;
        private readonly IFormFieldValueSetterResolver _formFieldValueSetterResolver;

        /// <summary>
        /// Returns false when the user cancels. Otherwise it returns the result of the set or clear
        /// call on the resolved value setter.
        /// </summary>
        public abstract Task<bool> PickAndSetAsync(FormFieldWrapper currentFieldWrapper,
            IEnumerable<FormFieldWrapper> allFieldWrappers);

        protected BaseFieldPickerSetter(ILogger logger, IFormFieldValueSetterResolver formFieldValueSetterResolver)
        {
            logger.AssertNotNull(nameof(logger));
            formFieldValueSetterResolver.AssertNotNull(nameof(formFieldValueSetterResolver));

            _logger = logger;
            _formFieldValueSetterResolver = formFieldValueSetterResolver;

            // Subclasses may attach subscriptions to Disposables. They all end when this setter is
            // disposed.
            _disposables = new CompositeDisposable();
        }

        protected ILogger Logger => _logger;
        protected IFormFieldValueSetterResolver FormFieldValueSetterResolver => _formFieldValueSetterResolver;
        protected CompositeDisposable Disposables => _disposables;

        public void Dispose()
        {
            _disposables.Dispose();
        }
    }
}
