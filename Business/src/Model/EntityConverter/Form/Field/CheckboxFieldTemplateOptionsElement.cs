/*
 * Represents one checkbox choice and exposes its string Value through
 * ICheckboxFieldTemplateOptionsElement. Value is null until it is set.
 */
using Business.Contract.Model.Form.Field;

namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class CheckboxFieldTemplateOptionsElement : ICheckboxFieldTemplateOptionsElement
    {
        #region Implementation of ICheckboxFieldTemplateOptionsElement

        public string Value { get; set; }

        #endregion
    }

    #endregion
}
