/*
 * Contract for a single addressed cell: reads, writes and clears go through Try methods that
 * report success as a bool, and ObserveCellValue exposes typed cell values as an observable.
 */
using System;

namespace TalreRen.Spreadsheet.Contract
{
    public interface ICell
    {
        string Address { get; }

        bool IsBlank { get; }

        bool IsArrayFormula { get; }

        bool TryClearCellValue();

        bool TryGetValue<TValue>(out ICellValue<TValue> value);

        bool TrySetValue<TValue>(TValue value);

        bool TryGetFormula(out string formula);

        bool TrySetFormula(string formula);

        IObservable<ICellValue<TValue>> ObserveCellValue<TValue>();
    }
}
