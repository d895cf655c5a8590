using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="DateTimeFieldTemplateMetaData" />
    /// </summary>
    internal class DateTimeFieldTemplateMetaData : IDateTimeFieldTemplateMetaData
    {
        /// <summary>
        /// Gets or sets the Format
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the Locale
        /// </summary>
        public string Locale { get; set; }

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
