/*
 * Specializes the generic pass/fail/not-applicable helper for form field templates and histories,
 * fixing its content type to PassFailNa and forwarding the injected PassFailNa enum converter to
 * the base.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Form.Field;
using Common.Contract.Converter;

namespace Business.Implementation.Helper.Field.Form
{
    /// <summary>
    /// Pass/fail/not-applicable helper for form fields, bound to the PassFailNaTextField content
    /// type.
    /// </summary>
    internal class GenericFormFieldPassFailNaTypedFieldTemplateHelper :
        GenericPassFailNaTypedFieldTemplateHelper<IFormFieldTemplate,
            IFormFieldHistory,
            FormFieldTemplateContentType>
    {
        /// <summary>
        /// Only the converter comes from the caller; the content type is fixed here, so this helper
        /// cannot be built for any other form field type.
        /// </summary>
        public GenericFormFieldPassFailNaTypedFieldTemplateHelper(IEnumConverter<PassFailNa> passFailNaEnumConverter)
            : base(FormFieldTemplateContentType.PassFailNa, passFailNaEnumConverter)
        {
        }
    }
}
