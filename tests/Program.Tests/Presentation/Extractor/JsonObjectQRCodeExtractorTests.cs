using System.Collections.Generic;
using Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.QRCode;
using Xunit;

namespace Program.Tests.Presentation.Extractor
{
    public class JsonObjectQRCodeExtractorTests
    {
        /// <summary>A QR code's JSON value that reads as a date fills its mapped field with the text as written.</summary>
        [Fact]
        public void AMappedDateIsExtractedAsItIsWritten()
        {
            var extractor = new JsonObjectFieldVersionReferenceAndValueDataExtractor(new Dictionary<string, string> { ["inspectedOn"] = "fft-description-1" });

            var values = extractor.Extract("{\"inspectedOn\": \"2025-03-10T09:00:00Z\"}");

            Assert.Equal("2025-03-10T09:00:00Z", values["fft-description-1"]);
        }
    }
}
