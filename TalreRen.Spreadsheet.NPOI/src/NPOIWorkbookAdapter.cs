/*
 * Adapts an NPOI workbook to the contract's IWorkbook. It owns two shared pieces of state that are
 * passed to every worksheet and cell it adapts: one lazily created formula evaluator and one
 * change subject. Cell writes push into the subject. Cell observables listen to a filtered view of
 * it that goes quiet while calculation is suspended. MergeWorksheet copies a sheet from another
 * workbook according to a MergingStrategy, and it stops forced recalculation on existing sheets
 * while copying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using global::NPOI.SS.UserModel;
using TalreRen.Spreadsheet.Contract;
using TalreRen.Spreadsheet.NPOI.Extensions;
using ICell = TalreRen.Spreadsheet.Contract.ICell;
using IWorkbook = TalreRen.Spreadsheet.Contract.IWorkbook;

namespace TalreRen.Spreadsheet.NPOI;

public class NPOIWorkbookAdapter : IWorkbook
{
    private readonly global::NPOI.SS.UserModel.IWorkbook _npoiWorkbook;
    private readonly ISubject<ICell> _cellValueChangedSubject;
    private bool _calculationSuspended;

    private Lazy<IFormulaEvaluator> _lazyFormulaEvaluator;

    public NPOIWorkbookAdapter(global::NPOI.SS.UserModel.IWorkbook npoiWorkbook)
    {
        _npoiWorkbook = npoiWorkbook;
        _cellValueChangedSubject = new Subject<ICell>();
        // The evaluator is created on first use, so workbooks that only hold plain values never
        // build one.
        _lazyFormulaEvaluator = new Lazy<IFormulaEvaluator>(() => _npoiWorkbook.GetCreationHelper().CreateFormulaEvaluator());
    }

    /// <summary>
    /// ToList takes a snapshot of the current sheets. Each access builds new adapters.
    /// </summary>
    public IEnumerable<IWorksheet> Worksheets => Enumerable
        .Range(0, _npoiWorkbook.NumberOfSheets)
        .Select(index =>
        {
            var sheet = _npoiWorkbook.GetSheetAt(index);

            return Adapt(sheet);
        })
        .ToList();

    public IWorksheet CreateWorksheet()
    {
        var sheet = _npoiWorkbook.CreateSheet();
        return Adapt(sheet);
    }

    public IWorksheet CreateWorksheet(string name)
    {
        var sheet = _npoiWorkbook.CreateSheet(name);
        return Adapt(sheet);
    }

    public IWorksheet GetWorksheet(int index)
    {
        var sheet = _npoiWorkbook.GetSheetAt(index);
        return Adapt(sheet);
    }

    public IWorksheet GetWorksheet(string name)
    {
        var sheet = _npoiWorkbook.GetSheet(name);
        return Adapt(sheet);
    }

    public void MoveWorksheet(IWorksheet worksheet, int index) => _npoiWorkbook.SetSheetOrder(worksheet.Name, index);

    public void MergeWorksheet(IWorksheet worksheet, MergingStrategy mergingStrategy)
    {
        var npoiWorksheetAdapter = worksheet as NPOIWorksheetAdapter ??
                                   throw new ArgumentException("Should be an instance of NPOIWorksheetAdapter", nameof(worksheet));

        // The source sheet must come from a different NPOI workbook. Otherwise an exception is
        // thrown.
        if (npoiWorksheetAdapter.NPOIWorksheet.Workbook.Equals(_npoiWorkbook))
            throw new Exception("Cannot merge a worksheet that already belong to the target workbook");

        var targetSheet = _npoiWorkbook.GetSheet(worksheet.Name);

        switch (mergingStrategy)
        {
            // Replacing removes the existing sheet so the whole source sheet is copied in below.
            case MergingStrategy.AddOrReplaceWorksheet when targetSheet is not null:
                _npoiWorkbook.RemoveSheetAt(_npoiWorkbook.GetSheetIndex(targetSheet));
                targetSheet = null;
                break;
            case MergingStrategy.SkipWhenWorksheetAlreadyExists when targetSheet is not null:
                return;
        }

        // Each existing sheet's forced-recalculation flag is saved and turned off during the copy.
        // Afterwards only sheets whose names were recorded get their flag back, so a newly copied
        // sheet keeps its own flag.
        var forcedRecalculationFlagBySheetName = new Dictionary<string, bool>();

        foreach (var existingSheet in _npoiWorkbook)
        {
            forcedRecalculationFlagBySheetName.Add(existingSheet.SheetName, existingSheet.ForceFormulaRecalculation);
            existingSheet.ForceFormulaRecalculation = false;
        }

        // With no same-named sheet, the whole source sheet is copied under its own name.
        if (targetSheet is null)
            npoiWorksheetAdapter.NPOIWorksheet.CopyTo(_npoiWorkbook, worksheet.Name, false, true);
        else
        {
            foreach (var item in npoiWorksheetAdapter.NPOIWorksheet)
            {
                if (item is not IRow row)
                    continue;

                foreach (var cell in row.Cells)
                {
                    // Target cells are matched by position. For example, source cell B3 is looked
                    // up at row index 2 and column index 1 of the target sheet.
                    var targetCell = targetSheet.GetRow(cell.Row.RowNum)?.GetCell(cell.ColumnIndex);

                    switch (targetCell)
                    {
                        case null:
                            // A missing row or cell is created at the source cell's A1 address.
                            var newCell = targetSheet.GetOrCreateCell(cell.Address.FormatAsString());
                            cell.CopyCellTo(newCell);
                            break;
                        default:
                        {
                            // Preserving fills only empty positions and never overwrites
                            // an existing target cell.
                            if (mergingStrategy == MergingStrategy.AddWorksheetOrPreserveCellContent)
                                break;

                            // Strategies other than preserving overwrite the existing target cell.
                            cell.CopyCellTo(targetCell);
                            break;
                        }
                    }
                }
            }
        }

        foreach (var existingSheet in _npoiWorkbook)
        {
            if (forcedRecalculationFlagBySheetName.TryGetValue(existingSheet.SheetName, out var hasForcedRecalculation))
                existingSheet.ForceFormulaRecalculation = hasForcedRecalculation;
        }
    }

    public IDisposable SuspendCalculation()
    {
        // The flag is a single boolean, not a count, so disposing any returned handle resumes
        // notifications.
        _calculationSuspended = true;

        return Disposable.Create(() =>
        {
            _calculationSuspended = default;
            // A single null pushed after resuming makes every cell observable re-read once,
            // picking up changes made while suspended.
            _cellValueChangedSubject.OnNext(null);
        });
    }

    public void ForceCalculation()
    {
        // Creates the evaluator if needed. It then discards all cached results, tolerates
        // references to missing external workbooks, and recomputes every formula.
        var formulaEvaluator = _lazyFormulaEvaluator.Value;

        formulaEvaluator.ClearAllCachedResultValues();
        formulaEvaluator.IgnoreMissingWorkbooks = true;
        formulaEvaluator.EvaluateAll();
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Every worksheet shares the same evaluator and subject. The observable side discards the
    /// changed cell and drops signals while calculation is suspended.
    /// </summary>
    private IWorksheet Adapt(ISheet sheet) => sheet.Adapt(
        _lazyFormulaEvaluator,
        _cellValueChangedSubject.Select(_ => Unit.Default)
            .Where(_ => !_calculationSuspended),
        _cellValueChangedSubject);
}
