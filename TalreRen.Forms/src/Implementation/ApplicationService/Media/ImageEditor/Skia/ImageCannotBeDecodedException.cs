using System;

namespace TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia
{
    /// <summary>
    /// The image to edit could not be opened or decoded.
    /// </summary>
    public class ImageCannotBeDecodedException : Exception
    {
        public ImageCannotBeDecodedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
