/*
 * Turns raw NFC bytes into text using the encoding chosen in the NFC settings: ASCII or UTF-8
 * decoding, Base64, or hexadecimal for any other setting value.
 */
using Common.Extension;
using Presentation.Contract.Formatter;
using Presentation.Contract.Service.Media.NFC;
using System.Text;

namespace Presentation.Implementation.Presentation.Formatter.NFC
{
    public class NFCRawTagByteFormatter : IFormatter<byte[]>
    {
        private readonly INFCSettingsService _settingsService;

        public NFCRawTagByteFormatter(INFCSettingsService settingsService)
        {
            settingsService.AssertNotNull(nameof(settingsService));

            _settingsService = settingsService;
        }

        public string? Format(byte[] t)
        {
            // Settings are fetched on every call, and the call blocks until the async settings
            // lookup completes.
            var settings = _settingsService.GetSettingsAsync().Result;

            // Any encoding value besides ASCII, UTF8 and Base64, including values added later,
            // produces hex output.
            return settings.NFCRawTagPayloadSerializationEncoding switch
            {
                Contract.Service.Media.NFC.Encoding.ASCII => System.Text.Encoding.ASCII.GetString(t),
                Contract.Service.Media.NFC.Encoding.UTF8 => System.Text.Encoding.UTF8.GetString(t),
                Contract.Service.Media.NFC.Encoding.Base64 => t?.ToBase64(),
                _ => t?.ToHexString(),
            };
        }
    }
}
