/*
 * Turns a file size held as a double into display text.
 */
namespace Presentation.Contract.Formatter.File
{
    public interface IFileSizeFormatter
    {
        string Format(double fileSize);
    }
}
