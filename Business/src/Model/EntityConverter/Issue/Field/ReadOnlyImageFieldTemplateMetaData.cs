/*
 * Template metadata for read-only image fields; it adds only the image preset to the shared issue
 * field template metadata.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Preset;

namespace Business.Model.EntityConverter.Issue.Field
{
    internal class ReadOnlyImageFieldTemplateMetaData :
        IssueFieldTemplateMetaData,
        IReadOnlyImageFieldTemplateMetaData
    {
        #region Properties
        public IImagePreset Preset { get; set; }
        #endregion
    }
}
