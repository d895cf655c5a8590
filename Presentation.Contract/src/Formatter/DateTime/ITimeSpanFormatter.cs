namespace Presentation.Contract.Formatter.DateTime
{
    public interface ITimeSpanFormatter
    {
        /// <summary>
        /// Spells out a duration.
        /// </summary>
        string Format(System.TimeSpan timeSpan);
    }
}
