using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    /// <summary>
    /// Defines the <see cref="IntegerFieldTemplateMetaData" />
    /// </summary>
    internal class IntegerFieldTemplateMetaData : IIntegerFieldTemplateMetaData
    {
        /// <summary>
        /// Gets or sets the Max
        /// </summary>
        public int? Max { get; set; }

        /// <summary>
        /// Gets or sets the Min
        /// </summary>
        public int? Min { get; set; }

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
