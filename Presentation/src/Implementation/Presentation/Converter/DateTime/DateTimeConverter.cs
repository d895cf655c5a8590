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
            // A Local-kind DateTime is converted to UTC first; any other Kind is treated as UTC.
            if (dateTime.Kind == System.DateTimeKind.Local)
            {
                dateTime = dateTime.ToUniversalTime();
            }
            return new System.DateTimeOffset(dateTime, System.TimeSpan.Zero);
        }

        public System.DateTime ToLocalDateTime(System.DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset.LocalDateTime;
        }
    }
}
