namespace Presentation.Contract.Service.Diagnostic
{
    /// <summary>
    /// This enum represents scenario severity.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// No severity
        /// </summary>
        None,

        /// <summary>
        /// Low severity
        /// </summary>
        Low,

        /// <summary>
        /// Medium severity
        /// </summary>
        Medium,

        /// <summary>
        /// High severity
        /// </summary>
        High,

        /// <summary>
        /// Error severity
        /// </summary>
        Error,

        /// <summary>
        /// Critical severity
        /// </summary>
        Critical
    }
}
