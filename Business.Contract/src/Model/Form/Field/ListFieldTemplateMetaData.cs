/*
 * List field metadata with a preset, a multi-line flag, a Master or Dependent source type, and a
 * parent form field template.
 */
using Business.Contract.Model.Preset;

namespace Business.Contract.Model.Form.Field
{
    public interface IListFieldTemplateMetaData : IFormFieldTemplateMetaData
    {
        bool MultiLine { get; }
        ListFieldTemplateSourceType SourceType { get; }
        IFormFieldTemplate ParentFormFieldTemplate { get; }
        IListPreset Preset { get; }
    }

    public enum ListFieldTemplateSourceType
    {
        /// <summary>
        /// The enum has no Unknown member, so Master is 0 and default(ListFieldTemplateSourceType)
        /// is Master.
        /// </summary>
        Master,

        Dependent
    }
}
