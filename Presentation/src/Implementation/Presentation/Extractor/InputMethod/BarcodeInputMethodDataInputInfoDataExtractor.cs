/*
 * Passes scanned barcode text through unchanged and records the entry as QR code scanning, with
 * that same text in the input info.
 */
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Presentation.Implementation.Presentation.Extractor.InputMethod
{
    public class BarcodeInputMethodDataInputInfoDataExtractor : BaseInputMethodDataInputInfoDataExtractor<string>
    {
        protected override DataInputInfo GetDataInputInfo(string data)
        {
            return DataInputInfo.FromQRCodeScanning(data);
        }

        protected override string GetText(string data)
        {
            return data;
        }
    }
}
