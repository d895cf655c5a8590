/*
 * Drawing image options: whether to downsample, and the target size for downsampling.
 */
namespace Presentation.Contract.Service.Drawing
{
    public struct Settings
    {
        public bool DownsampleDrawingImage { get; set; }
        public uint DrawingDownsampleImageTargetSize { get; set; }
    }
}
