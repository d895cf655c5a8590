/*
 * Checks how CompositeDocumentValidator combines an unknown-type validator with a size validator
 * whose limit is 10 bytes. A file of unknown format at exactly the limit stays valid with only a
 * warning. One byte over makes it invalid, and the error level is reported instead.
 */
using Common.Contract;
using Presentation.Contract.Formatter.File;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class LinkFieldDocumentValidatorTests
    {
        [Theory]
        [InlineData(10L, true, MessageLevel.Warning)]
        [InlineData(11L, false, MessageLevel.Error)]
        public void AFileOverTheSizeLimitOutweighsAnUnknownTypeWarning(long length, bool valid, MessageLevel level)
        {
            var validator = new CompositeDocumentValidator(new RecordingLogger(), new IDocumentValidator[]
            {
                new UnknownFileTypeDocumentValidator(),
                new FileSizeDocumentValidator(Stub<IConstantProvider>.Create().Returns("get_LinkedDocumentFileSizeLimit", 10L).Object,
                    Stub<IFileSizeFormatter>.Create().Returns("Format", "10 B").Object)
            });
            // The length is cast to long? so the stubbed return value matches the nullable
            // FileLength property.
            var file = Stub<IDocumentFile>.Create().Returns("get_FileFormat", FileFormatType.Unknown).Returns("get_FileLength", (long?)length);

            var result = validator.ValidateAsync(file.Object).Result;

            Assert.Equal((valid, level), (result.IsValid, result.InformativeMessage.Level));
        }
    }
}
