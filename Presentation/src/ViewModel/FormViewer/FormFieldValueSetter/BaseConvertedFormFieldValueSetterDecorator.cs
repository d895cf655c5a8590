/*
 * Adapts a setter for one value type so it accepts another. SetFieldValueAsync awaits the
 * subclass's ConvertAsync to turn the incoming value into the inner setter's type. It then
 * forwards the converted value, with every other argument unchanged, to the wrapped setter.
 * Clearing needs no value, so it passes straight through. This class leaves sessions, committing
 * and editability checks to the inner setter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form;
using Common.Extension;

namespace Presentation.ViewModel.FormViewer.FormFieldValueSetter
{
    public abstract class BaseConvertedFormFieldValueSetterDecorator<TInputValue, TConvertedValue> : IFormFieldValueSetter<TInputValue>
    {
        private readonly IFormFieldValueSetter<TConvertedValue> _innerFormFieldValueSetter;

        protected BaseConvertedFormFieldValueSetterDecorator(IFormFieldValueSetter<TConvertedValue> innerFormFieldValueSetter)
        {
            innerFormFieldValueSetter.AssertNotNull(nameof(innerFormFieldValueSetter));

            _innerFormFieldValueSetter = innerFormFieldValueSetter;
        }

        /// <summary>
        /// Lets subclasses reach the wrapped setter, which is otherwise private.
        /// </summary>
        protected IFormFieldValueSetter<TConvertedValue> InnerFormFieldValueSetter => _innerFormFieldValueSetter;

        public Task<bool> ClearFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null, IFormFieldValueSetterSession formFieldValueSetterSession = null)
        {
            return _innerFormFieldValueSetter.ClearFieldValueAsync(form, formField, allFormFields, dataInputInfo, computationInfo, formFieldValueSetterSession);
        }

        public async Task<bool> SetFieldValueAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, TInputValue value, IDataInputInfo dataInputInfo, IComputationInfo computationInfo = null, IFormFieldValueSetterSession formFieldValueSetterSession = null)
        {
            // Conversion runs before the inner setter is called, so it happens even when the inner
            // setter then declines the value.
            TConvertedValue convertedValue = await ConvertAsync(form, formField, allFormFields, value, dataInputInfo);

            return await _innerFormFieldValueSetter.SetFieldValueAsync(form, formField, allFormFields, convertedValue, dataInputInfo, computationInfo, formFieldValueSetterSession);
        }

        protected abstract Task<TConvertedValue> ConvertAsync(IForm form, FormFieldWrapper formField, IEnumerable<FormFieldWrapper> allFormFields, TInputValue inputValue, IDataInputInfo dataInputInfo);
    }
}
