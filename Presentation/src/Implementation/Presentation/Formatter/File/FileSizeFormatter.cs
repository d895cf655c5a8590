/*
 * Converts a byte count into a localized size string. ByteSize picks the largest unit that gives a
 * whole number of at least one, and that unit's value, with at most one decimal place, goes into
 * the matching resource format string.
 */
using Common.IO;
using Presentation.Contract.Formatter.File;
using System;
using Localization = Presentation.Resources.i18n.Strings;

namespace Presentation.Implementation.Presentation.Formatter.File
{
    public class FileSizeFormatter : IFileSizeFormatter
    {
        public string Format(double fileSize)
        {
            // "0.#" keeps at most one optional decimal: 2.0 prints "2" and 1.5 prints "1.5", using
            // the current culture's decimal separator.
            static string formatNumericSize(double numSize) => string.Format("{0:0.#}", numSize);

            // Negative sizes are rejected; zero passes and is formatted as bytes.
            if (fileSize < 0) throw new ArgumentOutOfRangeException(nameof(fileSize), "should be greater or equal to 0");

            var size = ByteSize.FromBytes(fileSize);

            // "b" and "B" both print as bytes; "TB" and any other symbol fall into the terabyte
            // format, so larger sizes show as many TB.
            switch (size.LargestWholeNumberSymbol)
            {
                case "b":
                case "B":
                    return string.Format(Localization.FileSizeByteFormat, formatNumericSize(size.Bytes));

                case "KB":
                    return string.Format(Localization.FileSizeKiloByteFormat, formatNumericSize(size.KiloBytes));

                case "MB":
                    return string.Format(Localization.FileSizeMegaByteFormat, formatNumericSize(size.MegaBytes));

                case "GB":
                    return string.Format(Localization.FileSizeGigaByteFormat, formatNumericSize(size.GigaBytes));

                case "TB":
                default:
                    return string.Format(Localization.FileSizeTeraByteFormat, formatNumericSize(size.TeraBytes));
            }
        }
    }
}
