using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// A signature image held in a temp file.
    /// </summary>
    public interface ITempFileSignatureResult : IMediaResult, ITempFile
    {
    }
}
