/*
 * Turns a DateTime value into a date string for display.
 */
namespace Presentation.Contract.Formatter.DateTime
{
    public interface IDateFormatter
    {
        string Format(System.DateTime dateTime);
    }
}
