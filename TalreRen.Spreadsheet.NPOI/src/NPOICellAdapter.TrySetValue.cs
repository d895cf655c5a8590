using System;
using TalreRen.Spreadsheet.Contract.Exceptions;

namespace TalreRen.Spreadsheet.NPOI;

public partial class NPOICellAdapter
{
    /// <summary>
    /// Writes strings, numbers, booleans and dates; null blanks the cell. Any other type or library
    /// failure is reported as false. Like TrySetFormula, it publishes to every observer in the
    /// workbook.
    /// </summary>
    public bool TrySetValue<TValue>(TValue value)
    {
        try
        {
            var npoiCell = _npoiCell;

            switch (value)
            {
                case null: npoiCell.SetBlank(); break;
                case string stringValue: npoiCell.SetCellValue(stringValue); break;
                case bool boolValue: npoiCell.SetCellValue(boolValue); break;
                case DateTime dateTimeValue: npoiCell.SetCellValue(dateTimeValue); break;
                case double or float or int or long or decimal: npoiCell.SetCellValue(Convert.ToDouble(value)); break;
                default: throw new CellValueTypeMismatchException();
            }

            if (_lazyFormulaEvaluator.IsValueCreated)
                _lazyFormulaEvaluator.Value.NotifyUpdateCell(_npoiCell);

            _valueChangedObserver.OnNext(this);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
