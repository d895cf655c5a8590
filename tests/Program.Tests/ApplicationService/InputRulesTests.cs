/*
 * Checks rules from the application service layer that need no device: ordering of version
 * strings, parsing of bounded decimal and integer expressions, line-break normalising of scanned
 * codes, and distance unit conversion. Each test builds its object directly with fixed inputs.
 * Only the barcode test needs a stub, a scanner that returns a settable code.
 */
using System.Globalization;
using System.Threading.Tasks;
using ApplicationService.Application;
using ApplicationService.Contract.AR;
using ApplicationService.Contract.Media;
using ApplicationService.DataInput;
using ApplicationService.Extension;
using ApplicationService.Media;
using Xunit;
using DecimalError = ApplicationService.DataInput.DecimalResultExpressionEvaluator.ErrorReason;
using IntegerError = ApplicationService.DataInput.IntegerResultExpressionEvaluator.ErrorReason;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// The rules behind number input, scanned codes, distances and app versions.
    /// </summary>
    public class InputRulesTests
    {
        /// <summary>
        /// Returns whatever Code holds at the moment of the call, so a test can change the result
        /// between scans.
        /// </summary>
        private class Scanner : IBarcodeScanningService
        {
            public string Code { get; set; }
            public Task<string> ScanBarcodeAsync(BarcodeScanningConfiguration configuration) => Task.FromResult(Code);
        }

        /// <summary>
        /// Numeric segments compare as numbers, so "1.10" &gt; "1.9" gives 1. "1.2" sorts before
        /// "1.2.0" even though the extra segment is zero. The differing non-numeric segments "a"
        /// and "b" compare equal. Null sorts below "0.1", and an empty string sorts below "3.0".
        /// </summary>
        [Theory]
        [InlineData("1.10", "1.9", 1)]
        [InlineData("1.2", "1.2.0", -1)]
        [InlineData("2.a.1", "2.b.1", 0)]
        [InlineData(null, "0.1", -1)]
        [InlineData("3.0", "", 1)]
        public void VersionsCompareSegmentBySegment(string x, string y, int expected)
        {
            Assert.Equal(expected, new ApplicationVersionComparer().Compare(x, y));
        }

        [Fact]
        public void DecimalInputTakesNumbersAndExpressionsWithinItsLimits()
        {
            // Rounding to two places happens before the range check. "1.004" becomes 1.00, within
            // the maximum of 1, while "1.006" becomes 1.01 and is reported AboveMax. "1/4" shows
            // that expressions are evaluated, giving 0.25.
            var evaluator = new DecimalResultExpressionEvaluator(minValue: 0, maxValue: 1, decimalPlaces: 2);

            Assert.Equal(1.00m, evaluator.Parse("1.004", CultureInfo.InvariantCulture).Number);
            Assert.Equal(0.25m, evaluator.Parse("1/4", CultureInfo.InvariantCulture).Number);
            Assert.Equal(DecimalError.AboveMax, evaluator.Parse("1.006", CultureInfo.InvariantCulture).ErrorReason);
            Assert.Equal(DecimalError.BelowMin, evaluator.Parse("-1", CultureInfo.InvariantCulture).ErrorReason);
            Assert.Equal(DecimalError.InvalidInput, evaluator.Parse("abc", CultureInfo.InvariantCulture).ErrorReason);
        }

        [Fact]
        public void IntegerInputRoundsExpressionsAndReportsOverflow()
        {
            // Halves round to the even neighbour: 7/2 = 3.5 gives 4 and 5/2 = 2.5 gives 2. A
            // number too large for the system's limit gets OutOfSystemLimitation rather than
            // AboveMax, although it also exceeds 10.
            var evaluator = new IntegerResultExpressionEvaluator(maxValue: 10);

            Assert.Equal((true, 4), (evaluator.Parse("7/2").Succeeded, evaluator.Parse("7/2").Number));
            Assert.Equal(2, evaluator.Parse("5/2").Number);
            Assert.Equal(IntegerError.AboveMax, evaluator.Parse("11").ErrorReason);
            Assert.Equal(IntegerError.OutOfSystemLimitation, evaluator.Parse("99999999999").ErrorReason);
        }

        [Fact]
        public async Task ScannedCodesGetUnixLineBreaks()
        {
            // A CRLF pair becomes a single LF and a lone LF is kept, so "A\r\nB\nC" becomes
            // "A\nB\nC". A null code passes through as null.
            var scanner = new Scanner { Code = "A\r\nB\nC" };
            var service = new BarcodeScanningServiceCodeNormalizerDecorator(scanner);

            Assert.Equal("A\nB\nC", await service.ScanBarcodeAsync(null));
            scanner.Code = null;
            Assert.Null(await service.ScanBarcodeAsync(null));
        }

        [Fact]
        public void DistancesConvertFromAndToMeters()
        {
            // 1.5 m is 150 cm. 2 m is 2 / 0.0254 ≈ 78.74 in, checked to two places. The formatted
            // value puts the unit symbol after a space.
            Assert.Equal(150, DistanceUnit.Centimeter.ConvertFromMeter(1.5), 6);
            Assert.Equal(78.74, DistanceUnit.Inch.ConvertFromMeter(2), 2);
            Assert.Equal(2, DistanceUnit.Meter.ConvertToMeter(2));
            Assert.Equal("150 cm", DistanceUnit.Centimeter.FormatFromMeter(1.5));
        }
    }
}
