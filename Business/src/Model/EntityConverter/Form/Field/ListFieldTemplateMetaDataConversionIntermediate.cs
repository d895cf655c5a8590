/*
 * Collects list field settings during conversion, including a ListFieldTemplateSourceType source
 * and optional parent field template and preset ids held as strings. An unset SourceType keeps the
 * enum's zero value.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class ListFieldTemplateMetaDataConversionIntermediate
    {
        #region Instance Properties

        public bool MultiLine { get; set; }

        public float Weighting { get; set; }

        public ListFieldTemplateSourceType SourceType { get; set; }

        public string ParentFormFieldTemplateId { get; set; }

        public string PresetId { get; set; }

        public bool Placeholder { get; set; }

        #endregion
    }

    #endregion
}
