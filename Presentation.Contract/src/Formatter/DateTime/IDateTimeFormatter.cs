/*
 * Formats a DateTime on its own, or relative to a given reference time.
 */
namespace Presentation.Contract.Formatter.DateTime
{
    public interface IDateTimeFormatter
    {
        string Format(System.DateTime dateTime);
        string FormatRelatively(System.DateTime referenceDateTime, System.DateTime targetDateTime);
    }
}
