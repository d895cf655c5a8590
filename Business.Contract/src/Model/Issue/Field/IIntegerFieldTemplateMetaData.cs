/*
 * Metadata for integer issue field templates, carrying optional minimum and maximum values.
 */
namespace Business.Contract.Model.Issue.Field
{
    public interface IIntegerFieldTemplateMetaData : IIssueFieldTemplateMetaData
    {
        int? Max { get; }

        int? Min { get; }
    }
}
