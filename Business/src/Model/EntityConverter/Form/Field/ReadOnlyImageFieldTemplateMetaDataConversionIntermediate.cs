/*
 * Collects read-only image field settings during conversion: a preset id, a weighting and a
 * placeholder flag.
 */
namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations
    
    internal class ReadOnlyImageFieldTemplateMetaDataConversionIntermediate
    {
        #region Instance Properties

        public string PresetId { get; set; }

        public float Weighting { get; set; }

        public bool Placeholder { get; set; }

        #endregion
    }

    #endregion
}
