/*
 * Exception type for a mismatch between a cell's value and a requested type; it adds nothing
 * beyond the three standard Exception constructors.
 */
using System;

namespace TalreRen.Spreadsheet.Contract.Exceptions
{
    public class CellValueTypeMismatchException : Exception
    {
        public CellValueTypeMismatchException()
        {
        }

        public CellValueTypeMismatchException(string message) : base(message)
        {
        }

        public CellValueTypeMismatchException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
