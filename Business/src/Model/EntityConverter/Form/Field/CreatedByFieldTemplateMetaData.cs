/*
 * Holds the settings of a created-by field template: a float weighting and a placeholder flag.
 * Both are plain settable properties that default to 0 and false until assigned.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class CreatedByFieldTemplateMetaData : ICreatedByFieldTemplateMetaData
    {
        #region Implementation of IWeightedFieldTemplateMetaData

        public float Weighting { get; set; }

        #endregion

        #region Implementation of IPlaceholderFieldTemplateMetaData

        public bool Placeholder { get; set; }

        #endregion
    }

    #endregion
}
