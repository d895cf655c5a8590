/*
 * Formats either a TimeSpan or a DateTime into a time string.
 */
namespace Presentation.Contract.Formatter.DateTime
{
    public interface ITimeFormatter
    {
        string Format(System.TimeSpan time);
        string Format(System.DateTime time);
    }
}
