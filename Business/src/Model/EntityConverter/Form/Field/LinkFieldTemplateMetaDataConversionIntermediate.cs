/*
 * Collects link field settings during conversion: whether items and documents are included, a
 * format string, a weighting and a placeholder flag. It has no logic of its own.
 */
namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class LinkFieldTemplateMetaDataConversionIntermediate
    {
        #region Instance Properties

        public bool HasItems { get; set; }

        public bool HasDocuments { get; set; }

        public string Format { get; set; }

        public float Weighting { get; set; }

        public bool Placeholder { get; set; }

        #endregion
    }

    #endregion
}
