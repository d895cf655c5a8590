/*
 * Wraps library sheets in worksheet adapters that share the workbook's evaluator and change
 * stream, and finds the cell at an A1 address, creating its row and cell when they are absent.
 */
using System;
using global::NPOI.SS.UserModel;
using global::NPOI.SS.Util;
using TalreRen.Spreadsheet.Contract;
using Unit = System.Reactive.Unit;

namespace TalreRen.Spreadsheet.NPOI.Extensions;

internal static class ISheetExtensions
{
    public static IWorksheet Adapt(this ISheet sheet, Lazy<IFormulaEvaluator> lazyFormulaEvaluator, IObservable<Unit> valueChangedObservable, IObserver<Contract.ICell> valueChangedObserver)
        => new NPOIWorksheetAdapter(sheet, lazyFormulaEvaluator, valueChangedObservable, valueChangedObserver);

    public static global::NPOI.SS.UserModel.ICell GetOrCreateCell(this ISheet sheet, string address)
    {
        // The address is parsed as A1 notation, e.g. B3 gives row 2, column 1, both zero-based.
        var cellReference = new CellReference(address);
        // A missing row or cell is created, while an existing one is reused, so its current value
        // is left unchanged.
        var npoiRow = sheet.GetRow(cellReference.Row);
        if (npoiRow is null)
            npoiRow = sheet.CreateRow(cellReference.Row);

        var npoiCell = npoiRow.GetCell(cellReference.Col);

        if (npoiCell is null)
            npoiCell = npoiRow.CreateCell(cellReference.Col);

        return npoiCell;
    }
}
