using System;
using Business.Contract.Model.ComputedField;

namespace Business.Model.Entity.IsComputedField
{
    /// <summary>
    /// Identifies a single spreadsheet cell by worksheet and address, tied to a field version. It
    /// is a plain data holder with no change notifications.
    /// </summary>
    internal class ComputationCellAttribute : IComputationCellAttribute
    {
        /// <summary>
        /// Reference to the version of a field from <see cref="IComputedField.Version"/>.
        /// </summary>
        public string FieldVersionReference { get; set; }

        /// <summary>
        /// The name of the spreadsheet worksheet that this attribute is for.
        /// </summary>
        public string WorksheetName { get; set; }
        
        /// <summary>
        /// The address of the cell that this attribute is for.
        /// </summary>
        public string CellAddress { get; set; }
    }
}
