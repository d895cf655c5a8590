/*
 * Base form field template metadata: a float weighting and a placeholder flag.
 */
namespace Business.Contract.Model.Form.Field
{
    public interface IFormFieldTemplateMetaData
    {
        float Weighting { get; }

        bool Placeholder { get; }
    }
}
