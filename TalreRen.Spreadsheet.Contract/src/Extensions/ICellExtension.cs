/*
 * Lets callers who hold the value type only as a runtime Type reach ICell's generic members. Each
 * method finds the generic method on the cell's concrete type, closes it with that type, and
 * invokes it by reflection. GetCellValueValue then reads Value out of the ICellValue<T> result.
 * TryGetValue and ObserveValue build on TryGetCellValue and ObserveCellValue.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;

namespace TalreRen.Spreadsheet.Contract.Extensions
{
    public static class ICellExtension
    {
        public static bool TrySetValue(this ICell cell, Type valueType, object value)
        {
            // DeclaredOnly with Public and Instance means the concrete cell class must itself
            // declare a public TrySetValue; an inherited or explicitly implemented one is not
            // found.
            var methodInfo = cell
                .GetType()
                .GetMethod(nameof(ICell.TrySetValue), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)
                .MakeGenericMethod(valueType);

            return (bool)methodInfo.Invoke(cell, new object[] { value });
        }

        public static bool TryGetCellValue(this ICell cell, Type valueType, out object value)
        {
            MethodInfo methodInfo = cell
                .GetType()
                .GetMethod(nameof(ICell.TryGetValue), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);

            // Reflection writes the out argument back into this one-slot array, which is why value
            // is read from args[0] after Invoke.
            var args = new object[1];
            var result = (bool)methodInfo
                .MakeGenericMethod(valueType)
                .Invoke(cell, args);

            value = args[0];
            return result;
        }

        public static bool TryGetValue(this ICell cell, Type valueType, out object value)
        {
            // IsValid is not consulted, so an invalid cell value still returns true along with its
            // Value, which CellValue.Invalid leaves at default.
            if (cell.TryGetCellValue(valueType, out object cellValue))
            {
                value = GetCellValueValue(cellValue, valueType);
                return true;
            }

            value = null;
            return false;
        }

        public static IObservable<ICellValue> ObserveCellValue(this ICell cell, Type valueType)
        {
            var methodInfo = cell
                .GetType()
                .GetMethod(nameof(ICell.ObserveCellValue), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)
                .MakeGenericMethod(valueType);

            // The cast succeeds because IObservable<T> is covariant and ICellValue<T> is an
            // interface type.
            return (IObservable<ICellValue>)methodInfo.Invoke(cell, new object[] { });
        }

        public static IObservable<object> ObserveValue(this ICell cell, Type valueType)
        {
            return cell
                .ObserveCellValue(valueType)
                .Select(cellValue => GetCellValueValue(cellValue, valueType));
        }

        private static object GetCellValueValue(object cellValue, Type valueType)
        {
            return typeof(ICellValue<>)
                .MakeGenericType(valueType)
                .GetProperty(nameof(ICellValue<object>.Value))
                .GetValue(cellValue);
        }
    }
}
