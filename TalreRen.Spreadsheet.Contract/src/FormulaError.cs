/*
 * Defines a closed set of spreadsheet error values as shared static instances, each carrying a
 * numeric code, its displayed text and a short name.
 */
namespace TalreRen.Spreadsheet.Contract
{
    /// <summary>
    /// Used to represent values hosted by a cell that are of error type e.g. #N/A, #VALUE!, #REF!, #DIV/0! etc.
    /// </summary>
    public class FormulaError
    {
        public static readonly FormulaError Null = new FormulaError(0, "#NULL!", "NULL");
        public static readonly FormulaError Div0 = new FormulaError(7, "#DIV/0!", "DIV0");
        public static readonly FormulaError Value = new FormulaError(15, "#VALUE!", "VALUE");
        public static readonly FormulaError Ref = new FormulaError(23, "#REF!", "REF");
        public static readonly FormulaError Name = new FormulaError(29, "#NAME?", "NAME");
        public static readonly FormulaError Num = new FormulaError(36, "#NUM!", "NUM");
        public static readonly FormulaError Na = new FormulaError(42, "#N/A", "NA");
        public static readonly FormulaError Unknown = new FormulaError(-1, "UNKNOWN", "UNKNOWN");

        /// <summary>
        /// The constructor is private, so these eight fields are the only instances; with no Equals
        /// override, they compare by reference.
        /// </summary>
        private FormulaError(int errorCode, string errorRepresentation, string errorName)
        {
            ErrorCode = errorCode;
            ErrorRepresentation = errorRepresentation;
            ErrorName = errorName;
        }

        /// <summary>
        /// Returns the short name, so Div0.ToString() gives "DIV0" rather than "#DIV/0!", which is
        /// held in ErrorRepresentation.
        /// </summary>
        public override string ToString()
        {
            return ErrorName;
        }

        public string ErrorName
        {
            get;
        }

        public int ErrorCode
        {
            get;
        }

        public string ErrorRepresentation
        {
            get;
        }
    }
}
