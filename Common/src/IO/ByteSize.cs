using System;

namespace Common.IO
{
    /// <summary>
    /// A size in bytes, read in binary units (1 KB = 1024 B).
    /// </summary>
    public struct ByteSize
    {
        private const double BytesInKiloByte = 1024;

        public ByteSize(double bytes)
        {
            Bytes = bytes;
        }

        public double Bytes { get; }

        public double KiloBytes => Bytes / BytesInKiloByte;

        public double MegaBytes => KiloBytes / BytesInKiloByte;

        public double GigaBytes => MegaBytes / BytesInKiloByte;

        public double TeraBytes => GigaBytes / BytesInKiloByte;

        /// <summary>
        /// The largest unit in which the size is at least one: "TB", "GB", "MB", "KB", "B", or "b"
        /// below one byte.
        /// </summary>
        public string LargestWholeNumberSymbol => LargestWholeNumber.Symbol;

        private (string Symbol, double Value) LargestWholeNumber
        {
            get
            {
                if (Math.Abs(TeraBytes) >= 1)
                {
                    return ("TB", TeraBytes);
                }
                if (Math.Abs(GigaBytes) >= 1)
                {
                    return ("GB", GigaBytes);
                }
                if (Math.Abs(MegaBytes) >= 1)
                {
                    return ("MB", MegaBytes);
                }
                if (Math.Abs(KiloBytes) >= 1)
                {
                    return ("KB", KiloBytes);
                }
                if (Math.Abs(Bytes) >= 1)
                {
                    return ("B", Bytes);
                }
                return ("b", Bytes * 8);
            }
        }

        public static ByteSize FromBytes(double bytes) => new ByteSize(bytes);

        /// <summary>
        /// E.g. 1536 bytes gives "1.5 KB".
        /// </summary>
        public override string ToString()
        {
            var (symbol, value) = LargestWholeNumber;
            return $"{value:0.##} {symbol}";
        }
    }
}
