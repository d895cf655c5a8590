/*
 * Handles text-typed fields in both directions. SerializeFieldHistoryValue turns a value into the
 * stored string: TryGetString first vets the value, then line breaks may be flattened.
 * TryExtractFieldHistoryValue reads the history's RawValue back. Only strings or null are accepted
 * on write, and only string as the requested type on read.
 */
using Business.Contract.Helper.Field;
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.Template;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Helper.Field;
using System;

namespace Business.Implementation.Helper.Field
{
    internal class GenericTextTypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType> :
        ITypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TContentType>,
        IFieldTemplateHelper<TFieldTemplate, TFieldHistory>
        where TFieldTemplate : IFieldTemplate
        where TFieldHistory : IFieldHistory
    {
        private readonly TContentType _handlingFieldContentType;

        public GenericTextTypedFieldTemplateHelper(TContentType handlingFieldContentType)
        {
            _handlingFieldContentType = handlingFieldContentType;
        }

        public TContentType HandlingFieldContentType => _handlingFieldContentType;

        /// <summary>
        /// Throws for any value that TryGetString rejects. For example, an int 5 gives
        /// "Incompatible value type: Int32 for content type: …", because only strings and null
        /// pass.
        /// </summary>
        public virtual string SerializeFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TValue value)
        {
            if (!TryGetString(value, out var valueAsString))
            {
                var valueType = typeof(TValue).Name;
                throw new Exception($"Incompatible value type: {valueType} for content type: {HandlingFieldContentType}");
            }

            // The test is whether the template object itself implements the multi-line interface;
            // a template that does not implement it keeps its text unchanged. Only "\n" is
            // replaced, so "a\nb" becomes "a b", and null stays null.
            if (fieldTemplate is IMultiLineProviderFieldTemplateMetaData multiLineMetaData
                && !multiLineMetaData.MultiLine)
            {
                // strip any new line characters so that this single line text field displays all the text
                valueAsString = valueAsString?.Replace("\n", " ");
            }

            return valueAsString;
        }

        public virtual bool TryExtractFieldHistoryValue<TValue>(TFieldTemplate fieldTemplate, TFieldHistory fieldHistory, out TValue value)
        {
            if (fieldHistory?.RawValue == null)
            {
                value = default(TValue);
                return false;
            }

            // Only a request for exactly string succeeds; asking for object or any other type
            // returns false with the default value.
            if (typeof(TValue) != typeof(string))
            {
                value = default(TValue);
                return false;
            }

            value = (TValue) Convert.ChangeType(fieldHistory?.RawValue, typeof(TValue));
            return true;
        }

        protected virtual bool TryGetString<TValue>(TValue value, out string valueAsString)
        {
            if (value is string stringValue)
            {
                valueAsString = stringValue;
                return true;
            }

            if (value == null)
            {
                valueAsString = null;
                return true;
            }

            valueAsString = null;
            return false;
        }
    }
}
