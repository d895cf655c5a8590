/*
 * Builds the text-and-input-info pair for a scanned NFC tag by delegating text extraction to an
 * injected tag extractor. The input info records the tag's Identifier together with that text.
 * CanExtract defers to the injected extractor, while IsPerfectMatch keeps the base default of
 * true.
 */
using ApplicationService.Contract.Media.NFC;
using Business.Contract.Model.Common.Field.History.MetaData;
using Common.Extension;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor.InputMethod
{
    public class NFCTagInputMethodDataInputInfoDataExtractor : BaseInputMethodDataInputInfoDataExtractor<INFCTag>
    {
        private readonly IDataExtractor<INFCTag, string> _nfcTagDataExtractor;

        public NFCTagInputMethodDataInputInfoDataExtractor(IDataExtractor<INFCTag, string> nfcTagDataExtractor)
        {
            nfcTagDataExtractor.AssertNotNull(nameof(nfcTagDataExtractor));

            _nfcTagDataExtractor = nfcTagDataExtractor;
        }

        public override bool CanExtract(INFCTag rawData)
        {
            return _nfcTagDataExtractor.CanExtract(rawData);
        }

        protected override DataInputInfo GetDataInputInfo(INFCTag data)
        {
            // This runs the injected extractor a second time, because Extract has already called
            // GetText for the text half of the tuple.
            var text = GetText(data);
            return DataInputInfo.FromNFCTagScanning(data.Identifier, text);
        }

        protected override string GetText(INFCTag data)
        {
            return _nfcTagDataExtractor.Extract(data);
        }
    }
}
