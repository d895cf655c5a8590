/*
 * Integer field metadata with Max and Min bounds, either of which may be null.
 */
namespace Business.Contract.Model.Form.Field
{
    public interface IIntegerFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
        int? Max { get; }
        int? Min { get; }
    }
}
