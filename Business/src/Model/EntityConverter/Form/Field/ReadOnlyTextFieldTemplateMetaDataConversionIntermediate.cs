/*
 * Collects read-only text field settings during conversion: a multi-line flag, a preset id, a
 * weighting and a placeholder flag.
 */
namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class ReadOnlyTextFieldTemplateMetaDataConversionIntermediate
    {
        #region Instance Properties

        public bool MultiLine { get; set; }

        public string PresetId { get; set; }

        public float Weighting { get; set; }

        public bool Placeholder { get; set; }

        #endregion
    }

    #endregion
}
