/*
 * Maps one field version reference to a spreadsheet cell, given by worksheet name and cell
 * address.
 */
namespace Business.Contract.Model.ComputedField
{
    public interface IComputationCellAttribute
    {
        string FieldVersionReference { get; }
        string WorksheetName { get; }
        string CellAddress { get; }
    }
}
