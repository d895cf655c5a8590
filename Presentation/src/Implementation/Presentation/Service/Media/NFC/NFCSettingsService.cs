/*
 * Keeps, under one storage key, the encoding used to serialize raw NFC tag payloads, and reports
 * it together with whether NFC scanning is supported. Reading falls back to UTF8 and stores that
 * default when the key is missing. Saving replaces any stored value. The enum is stored as its
 * member name, and two private Convert overloads translate between the name and the enum value.
 */
using ApplicationService.Contract.Media.NFC;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Service.Media.NFC;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Encoding = Presentation.Contract.Service.Media.NFC.Encoding;

namespace Presentation.Implementation.Presentation.Service.Media.NFC
{
    public class NFCSettingsService : INFCSettingsService
    {
        public NFCSettingsService(IStorageService<string, string> storageService, INFCScanningService nfcScanningService)
        {
            storageService.AssertNotNull(nameof(storageService));
            nfcScanningService.AssertNotNull(nameof(nfcScanningService));

            _storageService = storageService;
            _nfcScanningService = nfcScanningService;
        }

        public async Task<global::Presentation.Contract.Service.Media.NFC.Settings> GetSettingsAsync()
        {
            Encoding? nfcRawTagPayloadSerializationEncoding = null;

            // The assignment inside the condition both tests and captures the restored value.
            // Stored text that matches no known name converts to Unknown, which still counts as a
            // value, so the default is written only when the key is absent.
            if (await _storageService.ContainsAsync(_nfcRawTagPayloadSerializationEncoding) &&
                (nfcRawTagPayloadSerializationEncoding = Convert(await _storageService.RestoreAsync(_nfcRawTagPayloadSerializationEncoding))).HasValue)
            {

            }
            else
            {
                nfcRawTagPayloadSerializationEncoding = Encoding.UTF8;
                await _storageService.SaveAsync(_nfcRawTagPayloadSerializationEncoding, nfcRawTagPayloadSerializationEncoding.ToString());
            }

            return new global::Presentation.Contract.Service.Media.NFC.Settings()
            {
                // Value is read without a check because both branches above leave the variable
                // assigned.
                NFCRawTagPayloadSerializationEncoding = nfcRawTagPayloadSerializationEncoding.Value,
                IsNFCSupported = _nfcScanningService.IsSupported
            };
        }

        public async Task SaveAsync(global::Presentation.Contract.Service.Media.NFC.Settings settings)
        {
            if (await _storageService.ContainsAsync(_nfcRawTagPayloadSerializationEncoding))
            {
                await _storageService.RemoveAsync(_nfcRawTagPayloadSerializationEncoding);
            }

            // The enum is written as its name, so UTF8 is stored as the text UTF8, which
            // Convert(string) reads back into the same member.
            await _storageService.SaveAsync(_nfcRawTagPayloadSerializationEncoding, Convert(settings.NFCRawTagPayloadSerializationEncoding));
        }

        /// <summary>
        /// Any enum value outside the four named members, including Unknown itself, is stored as
        /// the name Unknown.
        /// </summary>
        private static string Convert(Encoding encoding)
            => encoding switch
            {
                Encoding.ASCII => nameof(Encoding.ASCII),
                Encoding.UTF8 => nameof(Encoding.UTF8),
                Encoding.HexString => nameof(Encoding.HexString),
                Encoding.Base64 => nameof(Encoding.Base64),
                _ => nameof(Encoding.Unknown)
            };

        private static Encoding? Convert(string encoding)
            => encoding switch
            {
                nameof(Encoding.ASCII) => Encoding.ASCII,
                nameof(Encoding.UTF8) => Encoding.UTF8,
                nameof(Encoding.HexString) => Encoding.HexString,
                nameof(Encoding.Base64) => Encoding.Base64,
                _ => Encoding.Unknown
            };

        /// <summary>
        /// The one storage key used by both reading and saving.
        /// </summary>
        private const string _nfcRawTagPayloadSerializationEncoding = "NFCRawTagPayloadSerializationEncoding";

        private readonly INFCScanningService _nfcScanningService;
        private readonly IStorageService<string, string> _storageService;
    }
}
