/*
 * Base for extractors that wrap another extractor with the same input and output types. The
 * constructor checks the inner extractor with AssertNotNull and exposes it to subclasses through
 * InnerExtractor. None of the three operations is forwarded automatically, so each subclass
 * decides how far it relies on the inner extractor.
 */
using Common.Extension;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor
{
    public abstract class DataExtractorDecoratorBase<TRawValue, TExtractedData> : IDataExtractor<TRawValue, TExtractedData>
    {
        private readonly IDataExtractor<TRawValue, TExtractedData> _innerExtractor;

        protected IDataExtractor<TRawValue, TExtractedData> InnerExtractor => _innerExtractor;

        protected DataExtractorDecoratorBase(IDataExtractor<TRawValue, TExtractedData> innerExtractor)
        {
            innerExtractor.AssertNotNull(nameof(innerExtractor));

            _innerExtractor = innerExtractor;
        }

        public abstract bool CanExtract(TRawValue rawData);

        public abstract TExtractedData Extract(TRawValue rawData);

        public abstract bool IsPerfectMatch(TRawValue rawData);
    }
}
