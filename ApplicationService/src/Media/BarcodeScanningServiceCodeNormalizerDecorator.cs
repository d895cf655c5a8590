/*
 * Wraps another barcode scanner and rewrites the text it returns, replacing each CRLF pair with a
 * single LF so callers see one line-ending style; a null scan result is passed through as null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using Common.Extension;
using Common.SkiaSharp.Extension;

namespace ApplicationService.Media
{
    public class BarcodeScanningServiceCodeNormalizerDecorator : IBarcodeScanningService
    {
        private readonly IBarcodeScanningService _innerbarcodeScanningService;

        /// <summary>
        /// Pairs are applied in list order, each replacing its key with its value in the output of
        /// the previous one; for example "a\r\nb" becomes "a\nb".
        /// </summary>
        private static List<KeyValuePair<string, string>> _replacementList = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("\r\n", "\n")
        };

        public BarcodeScanningServiceCodeNormalizerDecorator(IBarcodeScanningService innerbarcodeScanningService)
        {
            innerbarcodeScanningService.AssertNotNull(nameof(innerbarcodeScanningService));

            _innerbarcodeScanningService = innerbarcodeScanningService;
        }

        public async Task<string> ScanBarcodeAsync(BarcodeScanningConfiguration configuration)
        {
            var code = await _innerbarcodeScanningService.ScanBarcodeAsync(configuration);

            return NormalizeCode(code);
        }

        private string NormalizeCode(string code)
        {
            // Returning early keeps Replace from being called on a null string when the inner
            // scanner yields no code.
            if (code == null)
            {
                return null;
            }

            foreach (var entry in _replacementList)
            {
                code = code.Replace(entry.Key, entry.Value);
            }

            return code;
        }
    }
}
