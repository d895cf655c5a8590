/*
 * Holds the settings of a created-date field template: a format string plus the weighting and
 * placeholder values shared with the other metadata classes, all plain settable properties.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class CreatedDateFieldTemplateMetaData : ICreatedDateFieldTemplateMetaData
    {
        #region Implementation of IFormatProviderFieldTemplateMetaData

        /// <summary>
        /// Null until set, because the class supplies no default format.
        /// </summary>
        public string Format { get; set; }

        #endregion

        #region Implementation of IWeightedFieldTemplateMetaData

        public float Weighting { get; set; }

        #endregion

        #region Implementation of IPlaceholderFieldTemplateMetaData

        public bool Placeholder { get; set; }

        #endregion
    }

    #endregion
}
