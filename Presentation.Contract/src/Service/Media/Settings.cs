/*
 * Media options: whether to use the in-app camera, and whether photos and videos are saved to the
 * album.
 */
namespace Presentation.Contract.Service.Media
{
    public struct Settings
    {
        public bool UseInAppCameraService { get; set; }
        public bool SavePhotoToAlbum { get; set; }
        public bool SaveVideoToAlbum { get; set; }
    }
}
