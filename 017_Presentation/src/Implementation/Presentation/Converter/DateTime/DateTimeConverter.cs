using Presentation.Contract.Converter.DateTime;

namespace Presentation.Implementation.Presentation.Converter.DateTime
{
    /// <summary>
    /// Converts between stored offsets and local display times.
    /// </summary>
    public class DateTimeConverter : IDateTimeConverter
    {
        public System.DateTimeOffset ToDateTimeOffset(System.DateTime dateTime)
        {
            // The DateTime is treated as UTC whatever its Kind; a Local-kind value with a nonzero
            // offset makes the constructor throw.
            return new System.DateTimeOffset(dateTime, System.TimeSpan.Zero);
        }

        public System.DateTime ToLocalDateTime(System.DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset.LocalDateTime;
        }
    }
}
