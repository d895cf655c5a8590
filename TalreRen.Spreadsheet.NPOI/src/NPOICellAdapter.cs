/*
 * Presents one NPOI cell through the contract's ICell interface. Reads evaluate formulas through
 * the workbook's shared lazy evaluator and turn failures into invalid values instead of
 * exceptions. Writes notify the evaluator only when it already exists, then push this cell into
 * the shared change sink. Every cell observable of the workbook listens to that sink, so each
 * write makes all observers re-read their cells.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using global::NPOI.SS.UserModel;
using TalreRen.Spreadsheet.Contract;
using TalreRen.Spreadsheet.Contract.Exceptions;
using TalreRen.Spreadsheet.NPOI.Extensions;
using ICell = TalreRen.Spreadsheet.Contract.ICell;

namespace TalreRen.Spreadsheet.NPOI;

public partial class NPOICellAdapter : ICell
{
    /// <summary>
    /// Fires whenever any cell of the workbook changes, unless calculation is suspended. It does
    /// not say which cell changed.
    /// </summary>
    private readonly IObservable<Unit> _valueChangedObservable;
    /// <summary>
    /// Receives this adapter after each successful write.
    /// </summary>
    private readonly IObserver<ICell> _valueChangedObserver;

    private readonly Lazy<IFormulaEvaluator> _lazyFormulaEvaluator;
    private global::NPOI.SS.UserModel.ICell _npoiCell;

    public NPOICellAdapter(global::NPOI.SS.UserModel.ICell npoiCell, Lazy<IFormulaEvaluator> lazyFormulaEvaluator, IObservable<Unit> valueChangedObservable, IObserver<ICell> valueChangedObserver)
    {
        _npoiCell = npoiCell;
        _lazyFormulaEvaluator = lazyFormulaEvaluator;
        _valueChangedObservable = valueChangedObservable;
        _valueChangedObserver = valueChangedObserver;
    }

    /// <summary>
    /// An A1-style reference string, for example "B3".
    /// </summary>
    public string Address => _npoiCell.Address.FormatAsString();

    public bool IsBlank => _npoiCell.CellType == CellType.Blank;

    public bool IsArrayFormula => _npoiCell.IsPartOfArrayFormulaGroup;

    /// <summary>
    /// Defer gives each subscriber its own pipeline. StartWith delivers the current value at
    /// subscription. Each later change signal re-reads the value with forced evaluation.
    /// DistinctUntilChanged drops re-reads that equal the previous value, so a change elsewhere
    /// that leaves this cell unchanged emits nothing.
    /// </summary>
    public IObservable<ICellValue<TValue>> ObserveCellValue<TValue>() => Observable
        .Defer(() => _valueChangedObservable
            .Select(_ => TryGetValue<TValue>(out var value) ? value : CellValue<TValue>.Invalid())
            .Where(x => x is not null)
            .StartWith(TryGetValue<TValue>(out var value) ? value : CellValue<TValue>.Invalid()))
        .DistinctUntilChanged();

    public bool TryClearCellValue()
    {
        try
        {
            var npoiCell = _npoiCell;
            if (npoiCell is null)
                return true;

            // The evaluator must be told about the change, or it can keep serving cached results
            // that depended on this cell. It is skipped when the evaluator was never created, so
            // clearing a cell never creates one.
            npoiCell.SetBlank();
            if (_lazyFormulaEvaluator.IsValueCreated)
                _lazyFormulaEvaluator.Value.NotifyUpdateCell(_npoiCell);
            _valueChangedObserver.OnNext(this);
            return true;
        }
        catch (Exception)
        {
        }

        return false;
    }

    public bool TryGetFormula(out string formula)
    {
        try
        {
            var npoiCell = _npoiCell;

            // IsBlank is checked first, so a blank cell reports no formula without reading
            // CellFormula.
            if (IsBlank || npoiCell.CellType != CellType.Formula || string.IsNullOrEmpty(npoiCell.CellFormula))
            {
                formula = null;
                return false;
            }

            formula = npoiCell.CellFormula;
            return true;
        }
        catch (Exception)
        {
            formula = null;
            return false;
        }
    }

    /// <summary>
    /// The public read always forces evaluation, so formula results are recomputed rather than
    /// taken from the cached value.
    /// </summary>
    public bool TryGetValue<TValue>(out ICellValue<TValue> value) => TryGetValue(out value, true);

    public bool TrySetFormula(string formula)
    {
        try
        {
            var npoiCell = _npoiCell;

            try
            {
                // Setting the same formula again returns early, so no change notification is sent.
                // If reading the current formula throws, the formula is simply set anyway.
                if (npoiCell.CellType == CellType.Formula && npoiCell.CellFormula == formula)
                    return true;
            }
            catch
            {
                //Ignored
            }

            npoiCell.SetCellFormula(formula);

            // NotifySetFormula makes the existing evaluator drop results tied to the old formula.
            // When no evaluator exists yet, there is nothing to update.
            if (_lazyFormulaEvaluator.IsValueCreated)
                _lazyFormulaEvaluator.Value.NotifySetFormula(_npoiCell);

            _valueChangedObserver.OnNext(this);

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private bool TryGetValue<TValue>(out ICellValue<TValue> value, bool forceEvaluation)
    {
        try
        {
            var npoiCell = _npoiCell;

            if (IsBlank)
            {
                value = CellValue<TValue>.Invalid();
                return false;
            }

            // Only formula cells touch _lazyFormulaEvaluator.Value, so the first formula read
            // creates the evaluator. Plain value cells are converted directly.
            if (npoiCell.CellType == CellType.Formula && !npoiCell.TryEvaluateCell(_lazyFormulaEvaluator.Value, out var cellValue, forceEvaluation))
            {
                // An error result becomes an invalid value carrying its FormulaError. Any other
                // failure becomes a plain invalid value.
                value = npoiCell.TryGetFormulaError(cellValue, out var formulaError) ? CellValue<TValue>.Invalid(formulaError) : CellValue<TValue>.Invalid();
                return false;
            }

            value = CellValue<TValue>.From(npoiCell.GetValue<TValue>());
            return true;
        }
        catch (Exception)
        {
            // Also catches the mismatch exception from GetValue and conversion overflows, so an
            // unsupported type yields an invalid value.
            value = CellValue<TValue>.Invalid();
            return false;
        }
    }
}
