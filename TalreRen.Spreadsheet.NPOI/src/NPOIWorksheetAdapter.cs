/*
 * Adapts an NPOI sheet to the contract's IWorksheet. Every cell it hands out is wrapped with the
 * workbook's shared evaluator, change signal and change sink, so cell reads and writes take part
 * in workbook-wide notification.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using global::NPOI.SS.UserModel;
using TalreRen.Spreadsheet.Contract;
using TalreRen.Spreadsheet.NPOI.Extensions;
using ICell = TalreRen.Spreadsheet.Contract.ICell;

namespace TalreRen.Spreadsheet.NPOI;

public class NPOIWorksheetAdapter(
    ISheet npoiWorksheet,
    Lazy<IFormulaEvaluator> lazyFormulaEvaluator,
    IObservable<Unit> valueChangedObservable,
    IObserver<ICell> valueChangedObserver) : IWorksheet
{
    private readonly ISheet _npoiWorksheet = npoiWorksheet;
    private readonly Lazy<IFormulaEvaluator> _lazyFormulaEvaluator = lazyFormulaEvaluator;
    private readonly IObservable<Unit> _valueChangedObservable = valueChangedObservable;
    private readonly IObserver<ICell> _valueChangedObserver = valueChangedObserver;

    public string Name => _npoiWorksheet.SheetName;

    /// <summary>
    /// A lazy iterator that walks the sheet's rows, adapts each existing cell and yields only the
    /// non-blank ones. Each enumeration creates new adapters.
    /// </summary>
    public IEnumerable<ICell> FilledInCells
    {
        get
        {
            foreach (var item in _npoiWorksheet)
            {
                if (item is not IRow row)
                    continue;

                foreach (var cell in row.Cells)
                {
                    var adaptedCell = Adapt(cell);

                    if (!adaptedCell.IsBlank)
                        yield return adaptedCell;
                }
            }
        }
    }

    /// <summary>
    /// Exposes the raw sheet to the workbook adapter for merging.
    /// </summary>
    internal ISheet NPOIWorksheet => _npoiWorksheet;

    /// <summary>
    /// Goes through GetOrCreateCell, so asking for an address with no cell adds one to the sheet.
    /// </summary>
    public ICell GetCell(string address)
    {
        var cell = _npoiWorksheet.GetOrCreateCell(address);

        return Adapt(cell);
    }

    private ICell Adapt(global::NPOI.SS.UserModel.ICell cell) => cell.Adapt(_lazyFormulaEvaluator, _valueChangedObservable, _valueChangedObserver);
}
