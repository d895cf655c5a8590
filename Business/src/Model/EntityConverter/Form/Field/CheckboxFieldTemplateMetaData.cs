/*
 * Holds the settings of a checkbox field template as plain settable properties: its choices, a
 * weighting and a placeholder flag. They are exposed through the ICheckboxFieldTemplateMetaData
 * contract.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class CheckboxFieldTemplateMetaData : ICheckboxFieldTemplateMetaData
    {
        #region Implementation of ICheckboxFieldTemplateMetaData

        /// <summary>
        /// No default is set, so Options stays null until a caller assigns it.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<ICheckboxFieldTemplateOptionsElement> Options { get; set; }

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
