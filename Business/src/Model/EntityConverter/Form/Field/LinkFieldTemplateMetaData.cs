using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="LinkFieldTemplateMetaData" />
    /// </summary>
    internal class LinkFieldTemplateMetaData : FormFieldTemplateMetaData, ILinkFieldTemplateMetaData
    {
        /// <summary>
        /// Gets or sets a value indicating whether HasItems
        /// </summary>
        public bool HasItems { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether HasDocuments
        /// </summary>
        public bool HasDocuments { get; set; }

        /// <summary>
        /// Gets or sets the LinkFormat
        /// </summary>
        public LinkFormat LinkFormat { get; set; }
    }
}
