/*
 * Extends the field template helper with the content type an implementation handles, typed by the
 * third generic parameter.
 */
using Business.Contract.Helper.Field;

namespace Business.Helper.Field
{
    internal interface ITypedFieldTemplateHelper<TFieldTemplate, TFieldHistory, TFieldContentType>
        : IFieldTemplateHelper<TFieldTemplate, TFieldHistory>
    {
        TFieldContentType HandlingFieldContentType { get; }
    }
}
