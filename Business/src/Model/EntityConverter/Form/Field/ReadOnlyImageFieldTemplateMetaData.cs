using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Preset;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="ReadOnlyImageFieldTemplateMetaData" />
    /// </summary>
    internal class ReadOnlyImageFieldTemplateMetaData : IReadOnlyImageFieldTemplateMetaData
    {
        /// <summary>
        /// Gets or sets the Preset
        /// </summary>
        public IImagePreset Preset { get; set; }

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
