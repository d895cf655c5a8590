namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Provides the available date selection modes.
    /// </summary>
    public enum DateTimeInputMode
    {
        /// <summary>
        /// Select the date only.
        /// </summary>
        Date,

        /// <summary>
        /// Select the time only.
        /// </summary>
        Time,

        /// <summary>
        /// Select date and time.
        /// </summary>
        DateTime,

        /// <summary>
        /// Select date and time, however the year will be removed.
        /// </summary>
        DateTimeWithoutYear,

        /// <summary>
        /// Select date and time with seconds.
        /// </summary>
        DateTimeWithSeconds,
    }
}
