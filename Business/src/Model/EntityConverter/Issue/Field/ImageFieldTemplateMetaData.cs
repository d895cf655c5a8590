/*
 * Image field templates carry only the weighting inherited from the base metadata.
 */
using Business.Contract.Model.Issue.Field;

namespace Business.Model.EntityConverter.Issue.Field
{
    class ImageFieldTemplateMetaData : IssueFieldTemplateMetaData, IImageFieldTemplateMetaData
    {
    }
}
