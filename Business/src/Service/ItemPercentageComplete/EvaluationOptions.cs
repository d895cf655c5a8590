/*
 * Flags controlling cache lookup, cache writing and change notification during percentage-complete
 * evaluation.
 */
namespace Business.Service.ItemPercentageComplete
{
    public struct EvaluationOptions
    {
        public bool UseCache { get; set; }
        public bool CacheEvaluatedValue { get; set; }
        public bool NotifyPercentageCompleteChanged { get; set; }
    }
}
