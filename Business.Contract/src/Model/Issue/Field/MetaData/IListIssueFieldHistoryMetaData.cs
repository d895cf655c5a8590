using System.Collections.Generic;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    /// <summary>
    /// Metadata of a list value, kept so the choice can still be shown if the preset changes.
    /// </summary>
    public interface IListIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        /// <summary>
        /// Gets the id of the preset (master or dependent preset) that has been used to link to the value of the list
        /// and the items if existing.
        /// </summary>
        string PresetId { get; }

        /// <summary>
        /// Gets the selected value(s) of the list in reference to the <see cref="Items"/>. If there is no preset to 
        /// describe the value, this might be the only information available.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Gets the list of value(s) of preset (master or dependent) items which the preset items value is based on.
        /// In connection of the multi relation of master and dependent presets, this collection also represents the
        /// relational path from bottom level to top level.
        /// </summary>
        IReadOnlyList<string> Items { get; }
    }
}
