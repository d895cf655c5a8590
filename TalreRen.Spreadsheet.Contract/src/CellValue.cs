/*
 * Read result of a cell, whose fields are set only through Invalid and From; readers see it
 * through ICellValue<TValue>.
 */
namespace TalreRen.Spreadsheet.Contract
{
    public struct CellValue<TValue> : ICellValue<TValue>
    {
        public bool IsValid
        {
            get;
            private set;
        }

        public FormulaError FormulaError
        {
            get;
            private set;
        }

        public TValue Value
        {
            get;
            private set;
        }

        /// <summary>
        /// default(CellValue&lt;TValue&gt;) equals Invalid() with no argument: IsValid false,
        /// FormulaError null, Value at its default.
        /// </summary>
        public static CellValue<TValue> Invalid(FormulaError formulaError = null)
        {
            return new CellValue<TValue>()
            {
                IsValid = false,
                Value = default,
                FormulaError = formulaError,
            };
        }

        public static CellValue<TValue> From(TValue value)
        {
            return new CellValue<TValue>()
            {
                IsValid = true,
                Value = value,
                FormulaError = null,
            };
        }
    }
}
