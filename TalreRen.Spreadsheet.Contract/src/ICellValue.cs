/*
 * Splits a cell result into a validity and error part that has no type, and a typed Value.
 */
namespace TalreRen.Spreadsheet.Contract
{
    public interface ICellValue
    {
        bool IsValid { get; }

        FormulaError FormulaError { get; }
    }

    public interface ICellValue<TValue> : ICellValue
    {
        TValue Value { get; }
    }
}
