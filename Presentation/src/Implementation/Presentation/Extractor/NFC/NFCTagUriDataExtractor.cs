/*
 * Groups the given NFC URI extractors. Extract uses the first one reporting a perfect match,
 * otherwise the first one that can extract.
 */
using System.Collections.Generic;
using ApplicationService.Contract.Media.NFC;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.NFC
{
    public class NFCTagUriDataExtractor : SelectFirstMatchingExtractorComposite<INFCTag, string>
    {
        public NFCTagUriDataExtractor(IEnumerable<IDataExtractor<INFCTag, string>> extractors) : base(extractors)
        {
        }
    }
}
