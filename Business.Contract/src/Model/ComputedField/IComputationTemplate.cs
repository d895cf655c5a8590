/*
 * Computation template that ties an item type and item template to a spreadsheet. Its input and
 * output cells are lists of cell mappings, and it also carries spreadsheet presets and timestamps.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Business.Contract.Model.ComputedField
{
    public interface IComputationTemplate : IEntity
    {
        global::Business.Contract.Model.ItemType ItemType { get; }
        String ItemTemplateId { get; }
        /// <summary>
        /// Spreadsheet is a Stream, so reading it moves its position; whether it can be read again
        /// depends on whether the stream can seek.
        /// </summary>
        Stream Spreadsheet { get; }
        IReadOnlyList<IComputationCellAttribute> Inputs { get; }
        IReadOnlyList<IComputationCellAttribute> Outputs { get; }
        global::System.Collections.Generic.IReadOnlyList<global::Business.Contract.Model.Preset.ISpreadsheetPreset> SpreadsheetPresets { get; }
        global::System.DateTimeOffset CreatedDate { get; }
        global::System.DateTimeOffset ReceivedDate { get; }
    }
}
