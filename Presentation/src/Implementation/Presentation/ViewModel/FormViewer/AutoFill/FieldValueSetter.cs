/*
 * Applies a value copied from a field history entry to a live form field, using the setter
 * resolved for that field's template. A caller-supplied predicate gates the call. A null history
 * clears the field with auto-fill input info. Otherwise the extractor's wrapper chooses between
 * clearing and setting, and the history's recorded input info and computation info are passed on
 * when present. It returns true whenever the gate lets the call through.
 */
namespace Presentation.Implementation.Presentation.ViewModel.FormViewer.AutoFill
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using global::Presentation.ViewModel.FormViewer;
    using global::Presentation.ViewModel.FormViewer.FormFieldValueSetter;
    using global::Presentation.ViewModel.FormViewer.AutoFill.Field;
    using global::Business.Contract.Model.Common.Field.History.MetaData;
    using global::Business.Contract.Model.Form.Field;
    using global::Business.Contract.Model.Form.Field.MetaData;

    internal class FieldValueSetter<TValue> : IFieldValueSetter
    {
        private readonly FormFieldWrapper _formFieldWrapper;
        private readonly IEnumerable<FormFieldWrapper> _allFormWrappers;
        private readonly IFormFieldValueSetterResolver _formFieldValueSetterResolver;
        private readonly Func<IFormFieldHistory, ValueWrapper<TValue>> _valueExtractor;
        private readonly Func<IFormFieldHistory, bool> _canSetValue;

        public FieldValueSetter(
            FormFieldWrapper formEditFieldViewModel,
            IEnumerable<FormFieldWrapper> allFormEditFieldViewModels,
            IFormFieldValueSetterResolver formFieldValueSetterResolver,
            Func<IFormFieldHistory, ValueWrapper<TValue>> valueExtractor,
            Func<IFormFieldHistory, bool>? canSetValue = null)
        {
            _formFieldWrapper = formEditFieldViewModel;
            _allFormWrappers = allFormEditFieldViewModels;
            _formFieldValueSetterResolver = formFieldValueSetterResolver;
            _valueExtractor = valueExtractor;
            // Without a predicate, every history entry is accepted, including null.
            _canSetValue = canSetValue ?? (_ => true);
        }

        public async Task<bool> TrySetCopiedValueAsync(IFormFieldHistory? history)
        {
            // The predicate also receives null histories, so a custom one decides whether a
            // missing history may clear the field.
            if (!_canSetValue(history))
            {
                return false;
            }

            var fieldValueSetter = _formFieldValueSetterResolver.GetFormFieldValueSetter<TValue>(_formFieldWrapper.FormFieldTemplate);
            // Fallback input info, used when the history has no recorded input info of its own.
            var dataInputInfo = new DataInputInfo(DataInputType.AutoFill, null);

            // A null history means there is nothing to copy, so the field is cleared rather than
            // left unchanged.
            if (history == null)
            {
                await fieldValueSetter.ClearFieldValueAsync(_formFieldWrapper.Form, _formFieldWrapper, _allFormWrappers, dataInputInfo);
                return true;
            }

            // MetaData may be null, in which case the auto-fill fallback is used below.
            var historyMetaData = history.MetaData?.DataInputInfo;
            var valueWrapper = _valueExtractor(history);
            if (valueWrapper.Action == FieldAction.ClearValue)
            {
                // Computation info is passed only when the metadata implements the computable
                // interface; otherwise null is passed.
                await fieldValueSetter.ClearFieldValueAsync(_formFieldWrapper.Form, _formFieldWrapper, _allFormWrappers, historyMetaData ?? dataInputInfo, (history.MetaData as IComputableFormFieldHistoryMetaData)?.ComputationInfo);
            }
            else
            {
                // Value is read only on this branch, because Clear wrappers carry a default value.
                await fieldValueSetter.SetFieldValueAsync(_formFieldWrapper.Form, _formFieldWrapper, _allFormWrappers, valueWrapper.Value, historyMetaData ?? dataInputInfo, (history.MetaData as IComputableFormFieldHistoryMetaData)?.ComputationInfo);
            }

            // True reports that a set or clear was issued, not that the field's value actually
            // changed.
            return true;
        }
    }
}
