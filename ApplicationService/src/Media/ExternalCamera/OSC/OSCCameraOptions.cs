/*
 * Camera settings sent to an OSC camera: capture mode and how photos are stitched.
 */
namespace ApplicationService.Media.ExternalCamera.OSC
{
    public class OSCCameraOptions : ICameraOptions
    {
        public CaptureMode CaptureMode { get; set; }

        public PhotoStitching PhotoStitching { get; set; }
    }
}
