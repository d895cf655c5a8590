/*
 * Output of automatic compression: the image stream and its chosen format.
 */
using Common.Contract;
using System.IO;

namespace ApplicationService.Contract.Media
{
    public interface IAutoCompressResult
    {
        Stream ImageStream { get; }

        FileFormatType ImageType { get; }
    }
}
