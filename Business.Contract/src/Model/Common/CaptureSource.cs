/*
 * Capture sources, either the device or Exif data, with Unknown as the zero default.
 */
namespace Business.Contract.Model.Common
{
    public enum CaptureSource
    {
        Unknown,

        Device,

        Exif
    }
}
