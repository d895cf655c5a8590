/*
 * Identity extractor: it accepts every input, including null, as a perfect match and returns it
 * unchanged.
 */
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor
{
    public class PassThroughDataExtractor<TInput> : IDataExtractor<TInput, TInput>
    {
        public bool CanExtract(TInput rawData)
        {
            return true;
        }

        public TInput Extract(TInput rawData)
        {
            return rawData;
        }

        public bool IsPerfectMatch(TInput rawData)
        {
            return true;
        }
    }
}
