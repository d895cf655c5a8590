/*
 * Binds the generic text helpers to form templates and histories in two forms. One is a plain
 * helper for a chosen content type; the other also carries a serializer from an expected value
 * type.
 */
using Business.Contract.Model.Form.Field;
using System;

namespace Business.Implementation.Helper.Field.Form
{
    internal class GenericFormFieldTextTypedFieldTemplateHelper :
        GenericTextTypedFieldTemplateHelper<IFormFieldTemplate,
            IFormFieldHistory,
            FormFieldTemplateContentType>
    {
        public GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType handlingFieldContentType) :
            base(handlingFieldContentType)
        {
        }
    }

    internal class GenericFormFieldTextTypedFieldTemplateHelper<TExpectedValue> : GenericTextTypedFieldTemplateHelper
        <IFormFieldTemplate, IFormFieldHistory, FormFieldTemplateContentType, TExpectedValue>
    {
        /// <summary>
        /// The serializer returns a success flag together with the string, and it is passed
        /// unchanged to the base constructor.
        /// </summary>
        public GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType handlingFieldContentType,
            Func<TExpectedValue, (bool success, string value)> valueSerializer) : base(handlingFieldContentType,
            valueSerializer)
        {
        }
    }
}
