using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="DecimalFieldTemplateMetaData" />
    /// </summary>
    internal class DecimalFieldTemplateMetaData : IDecimalFieldTemplateMetaData
    {
        /// <summary>
        /// Gets or sets the Max
        /// </summary>
        public decimal? Max { get; set; }

        /// <summary>
        /// Gets or sets the Min
        /// </summary>
        public decimal? Min { get; set; }

        /// <summary>
        /// Gets or sets the DecimalPlaces
        /// </summary>
        public int? DecimalPlaces { get; set; }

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
