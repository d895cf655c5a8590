/*
 * Checks raw input for a perfect or an acceptable match, and extracts typed data from it.
 */
namespace Presentation.Contract.Extractor
{
    public interface IDataExtractor<TRawData, TExtractedData>
    {
        bool IsPerfectMatch(TRawData rawData);
        bool CanExtract(TRawData rawData);
        TExtractedData Extract(TRawData rawData);
    }
}
