/*
 * Form field history with a typed Value alongside the inherited raw string.
 */
using Business.Contract.Model.Common.Field.History;

namespace Business.Contract.Model.Form.Field
{
    public interface IValueFormFieldHistory<TValue> : IFormFieldHistory, IFieldHistory
    {
        TValue Value { get; }
    }
}
