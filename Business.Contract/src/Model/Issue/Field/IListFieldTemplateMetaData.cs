using Business.Contract.Model.Preset;
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Metadata for a list field whose items come from a master preset or from a preset that
    /// depends on a parent field.
    /// </summary>
    public interface IListFieldTemplateMetaData : IIssueFieldTemplateMetaData, IMultiLineProviderFieldTemplateMetaData
    {
        /// <summary>
        /// Gets the preset of the list (dependant or master preset)
        /// </summary>
        IListPreset Preset { get; }

        /// <summary>
        /// Field whose selected value filters this list; used when SourceType is Dependent.
        /// </summary>
        IIssueFieldTemplate ParentIssueFieldTemplate { get; }
        /// <summary>
        /// Says whether Preset is read as a master list or as a list that depends on the parent
        /// field.
        /// </summary>
        ListFieldTemplateSourceType SourceType { get; }
    }
}
