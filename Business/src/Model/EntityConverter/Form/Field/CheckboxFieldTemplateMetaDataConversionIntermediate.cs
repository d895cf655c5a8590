/*
 * Carries checkbox settings during conversion. Unlike the contract-typed metadata, it holds its
 * options as a ReadOnlyCollection of the concrete element class.
 */
using System.Collections.ObjectModel;

namespace Business.Model.EntityConverter.Form.Field
{
    #region Type Declarations

    internal class CheckboxFieldTemplateMetaDataConversionIntermediate
    {
        #region Instance Properties

        public ReadOnlyCollection<CheckboxFieldTemplateOptionsElement> Options { get; set; }

        public float Weighting { get; set; }

        public bool Placeholder { get; set; }

        #endregion
    }

    #endregion
}
