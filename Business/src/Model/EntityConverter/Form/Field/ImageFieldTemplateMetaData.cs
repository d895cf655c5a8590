using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ImageFieldTemplateMetaData" />
    /// </summary>
    internal class ImageFieldTemplateMetaData : IImageFieldTemplateMetaData
    {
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
