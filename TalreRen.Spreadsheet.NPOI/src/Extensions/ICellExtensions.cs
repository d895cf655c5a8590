/*
 * Extension methods that connect NPOI cells to the contract's cell model. Adapt wraps a raw cell.
 * TryEvaluateCell runs the formula evaluator. The two GetValue overloads convert either a stored
 * cell or an evaluated CellValue into a requested .NET type. TryGetFormulaError maps NPOI error
 * codes to the contract's FormulaError. The cell adapter reads a value in a fixed order: it
 * evaluates first, maps any error on failure, and otherwise reads the cell with GetValue.
 * CopyCellTo supports worksheet merging by copying one cell's type and content.
 */
using System;
using System.Reactive;
using global::NPOI.SS.UserModel;
using TalreRen.Spreadsheet.Contract;
using TalreRen.Spreadsheet.Contract.Exceptions;
using ICell = global::NPOI.SS.UserModel.ICell;
using FormulaError = TalreRen.Spreadsheet.Contract.FormulaError;

namespace TalreRen.Spreadsheet.NPOI.Extensions;

internal static class ICellExtensions
{
    /// <summary>
    /// Wraps an NPOI cell in an NPOICellAdapter. The cell shares the workbook's lazily created
    /// evaluator, its change signal and its change sink.
    /// </summary>
    public static Contract.ICell Adapt(this global::NPOI.SS.UserModel.ICell cell,
        Lazy<global::NPOI.SS.UserModel.IFormulaEvaluator> lazyFormulaEvaluator,
        IObservable<Unit> valueChangedObservable,
        IObserver<Contract.ICell> valueChangedObserver)
        => new NPOICellAdapter(cell, lazyFormulaEvaluator, valueChangedObservable, valueChangedObserver);

    /// <summary>
    /// Returns true only when evaluation gives a non-error result. On an error result, cellValue
    /// still holds the error, so TryGetFormulaError can classify it. On an exception, cellValue is
    /// null.
    /// </summary>
    public static bool TryEvaluateCell(this ICell cell, IFormulaEvaluator formulaEvaluator, out CellValue cellValue, bool forceEvaluation = false)
    {
        try
        {
            //HACK: Try-Catch to avoid NPOI's recurring exception on cells whose workbooks have been removed
            _ = cell.Sheet.Workbook;

            // Forced evaluation stores the result in the cell's cached formula value. GetValue
            // later reads that cached value through CachedFormulaResultType.
            if (cell.CellType == CellType.Formula && forceEvaluation)
                formulaEvaluator.EvaluateFormulaCell(cell);

            cellValue = formulaEvaluator.Evaluate(cell);

            return cellValue.CellType != CellType.Error;
        }
        catch (Exception)
        {
            //Ignored
        }

        cellValue = default;
        return false;
    }

    public static TValue GetValue<TValue>(this ICell cell)
    {
        if (cell is null)
            return default;

        var valueType = typeof(TValue);

        // Formula cells are converted by the type of their last cached result rather than as
        // formulas.
        var cellType = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;

        // Any cell type converts to string. Numbers and booleans are formatted by
        // Convert.ChangeType with the current culture, and errors or blanks become an empty
        // string.
        if (valueType == typeof(string))
        {
            return (TValue)Convert.ChangeType(cellType switch
            {
                CellType.String => cell.StringCellValue,
                CellType.Numeric => cell.NumericCellValue,
                CellType.Boolean => cell.BooleanCellValue,
                _ => string.Empty
            }, valueType);
        }

        // Convert.ChangeType rounds doubles to the nearest even integer, so 2.5 becomes 2 and 3.5
        // becomes 4. A value outside the int range throws OverflowException.
        if (valueType == typeof(int) && cellType == CellType.Numeric)
            return (TValue)Convert.ChangeType(cell.NumericCellValue, valueType);

        // Numeric text is parsed with the current culture. For example, a string cell holding "42"
        // yields 42. Text that fails to parse falls through to the mismatch exception.
        if (valueType == typeof(int) && cellType == CellType.String && int.TryParse(cell.StringCellValue, out var stringInt))
            return (TValue)Convert.ChangeType(stringInt, valueType);

        if (valueType == typeof(double) && cellType == CellType.Numeric)
            return (TValue)Convert.ChangeType(cell.NumericCellValue, valueType);

        if (valueType == typeof(double) && cellType == CellType.String && double.TryParse(cell.StringCellValue, out var stringDouble))
            return (TValue)Convert.ChangeType(stringDouble, valueType);

        if (valueType == typeof(decimal) && cellType == CellType.Numeric)
            return (TValue)Convert.ChangeType(cell.NumericCellValue, valueType);

        if (valueType == typeof(decimal) && cellType == CellType.String && decimal.TryParse(cell.StringCellValue, out var stringDecimal))
            return (TValue)Convert.ChangeType(stringDecimal, valueType);

        if (valueType == typeof(float) && cellType == CellType.Numeric)
            return (TValue)Convert.ChangeType(cell.NumericCellValue, valueType);

        if (valueType == typeof(float) && cellType == CellType.String && float.TryParse(cell.StringCellValue, out var stringFloat))
            return (TValue)Convert.ChangeType(stringFloat, valueType);

        // Numeric cells are read through NPOI's date interpretation of the serial number.
        if (valueType == typeof(DateTime) && cellType == CellType.Numeric)
            return (TValue)Convert.ChangeType(cell.DateCellValue, valueType);

        if (valueType == typeof(DateTime) && cellType == CellType.String && DateTime.TryParse(cell.StringCellValue, out var stringDateTime))
            return (TValue)Convert.ChangeType(stringDateTime, valueType);

        // Reached for any unsupported target type, and for a type whose source value could not be
        // read or parsed.
        throw new CellValueTypeMismatchException();
    }

    /// <summary>
    /// Converts an evaluator result rather than a stored cell. Strings use the CellValue's own
    /// formatting, and numbers come from NumberValue.
    /// </summary>
    public static TValue GetValue<TValue>(this CellValue cellValue)
    {
        if (cellValue is null)
            return default;

        var valueType = typeof(TValue);

        if (valueType == typeof(string))
            return (TValue)Convert.ChangeType(cellValue.FormatAsString(), valueType);

        if (valueType == typeof(int) && cellValue.CellType is CellType.Numeric or CellType.Formula)
            return (TValue)Convert.ChangeType(cellValue.NumberValue, valueType);

        if (valueType == typeof(double) && cellValue.CellType is CellType.Numeric or CellType.Formula)
            return (TValue)Convert.ChangeType(cellValue.NumberValue, valueType);

        if (valueType == typeof(float) && cellValue.CellType is CellType.Numeric or CellType.Formula)
            return (TValue)Convert.ChangeType(cellValue.NumberValue, valueType);

        // The number is treated as a spreadsheet date serial and converted by DateUtil.
        if (valueType == typeof(DateTime) && cellValue.CellType is CellType.Numeric or CellType.Formula)
            return (TValue)Convert.ChangeType(DateUtil.GetJavaDate(cellValue.NumberValue), valueType);

        throw new CellValueTypeMismatchException();
    }

    /// <summary>
    /// Copies the cell type first and then the matching content. For a type outside the switch,
    /// only the type is copied.
    /// </summary>
    public static void CopyCellTo(this ICell sourceCell, ICell targetCell)
    {
        targetCell.SetCellType(sourceCell.CellType);

        switch (sourceCell.CellType)
        {
            case CellType.Numeric: targetCell.SetCellValue(sourceCell.NumericCellValue); break;
            case CellType.String: targetCell.SetCellValue(sourceCell.StringCellValue); break;
            case CellType.Formula: targetCell.SetCellFormula(sourceCell.CellFormula); break;
            case CellType.Blank: targetCell.SetBlank(); break;
            case CellType.Boolean: targetCell.SetCellValue(sourceCell.BooleanCellValue); break;
            case CellType.Error: targetCell.SetCellErrorValue(sourceCell.ErrorCellValue); break;
        }
    }

    public static bool TryGetFormulaError(this global::NPOI.SS.UserModel.ICell cell, CellValue cellValue, out FormulaError formulaError)
    {
        // A formula cell whose evaluation threw has a null cellValue, and that case is reported as
        // an unknown error.
        if (cell.CellType is CellType.Formula && cellValue is null)
        {
            formulaError = FormulaError.Unknown;
            return true;
        }

        if (cellValue is not { CellType: CellType.Error })
        {
            formulaError = default;
            return false;
        }

        // The raw error byte is resolved through NPOI's FormulaError table, and its code is
        // matched against the enum names. Any unmapped code becomes Unknown. NO_ERROR still
        // returns true with the default value.
        FormulaError output = (FormulaErrorEnum)global::NPOI.SS.UserModel.FormulaError.ForInt((int)cellValue.ErrorValue).Code switch
        {
            FormulaErrorEnum.NO_ERROR => default,
            FormulaErrorEnum.NULL => FormulaError.Null,
            FormulaErrorEnum.DIV_0 => FormulaError.Div0,
            FormulaErrorEnum.VALUE => FormulaError.Value,
            FormulaErrorEnum.REF => FormulaError.Ref,
            FormulaErrorEnum.NAME => FormulaError.Name,
            FormulaErrorEnum.NUM => FormulaError.Num,
            FormulaErrorEnum.NA => FormulaError.Na,
            _ => FormulaError.Unknown
        };

        formulaError = output;
        return true;
    }
}
