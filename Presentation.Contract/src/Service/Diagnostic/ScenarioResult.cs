namespace Presentation.Contract.Service.Diagnostic
{
    /// <summary>
    /// This enum represents scenario result.
    /// </summary>
    public enum ScenarioResult
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,

        /// <summary>
        /// Passed
        /// </summary>
        Passed,

        /// <summary>
        /// Failed
        /// </summary>
        Failed
    }
}
