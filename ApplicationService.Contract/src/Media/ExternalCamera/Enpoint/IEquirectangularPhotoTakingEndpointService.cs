namespace ApplicationService.Contract.Media.ExternalCamera.Enpoint
{
    /// <summary>
    /// Takes photos that the camera stitches into one equirectangular picture.
    /// </summary>
    public interface IEquirectangularPhotoTakingEndpointService : IPhotoTakingEndpointService
    {
    }

    /// <summary>
    /// Takes photos as the two unstitched fish-eye pictures.
    /// </summary>
    public interface IDualFishEyePhotoTakingEndpointService : IPhotoTakingEndpointService
    {
    }
}
