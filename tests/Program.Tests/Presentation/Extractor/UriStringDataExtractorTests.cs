using Presentation.Implementation.Presentation.Extractor;
using Xunit;

namespace Program.Tests.Presentation.Extractor
{
    public class UriStringDataExtractorTests
    {
        /// <summary>A scanned company code that is no absolute address is extracted as it reads, as CanExtract promises.</summary>
        [Fact]
        public void ARelativeTextThatCanBeExtractedIsExtractedAsItReads()
        {
            var extractor = new UriStringDataExtractor();

            Assert.True(extractor.CanExtract("mycompany"));
            Assert.Equal("mycompany", extractor.Extract("mycompany"));
        }
    }
}
