using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Preset;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ListFieldTemplateMetaData" />
    /// </summary>
    internal class ListFieldTemplateMetaData : IListFieldTemplateMetaData
    {
        /// <summary>
        /// Gets or sets a value indicating whether MultiLine
        /// </summary>
        public bool MultiLine { get; set; }

        /// <summary>
        /// Gets or sets the ParentFormFieldTemplate
        /// </summary>
        public IFormFieldTemplate ParentFormFieldTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Preset
        /// </summary>
        public IListPreset Preset { get; set; }

        /// <summary>
        /// Gets or sets the SourceType
        /// </summary>
        public ListFieldTemplateSourceType SourceType { get; set; }

        /// <summary>
        /// Gets or sets the Weighting
        /// </summary>
        public float Weighting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Placeholder
        /// </summary>
        public bool Placeholder { get; set; }
    }
}
