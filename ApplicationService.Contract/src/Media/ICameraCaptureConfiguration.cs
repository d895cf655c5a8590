/*
 * Shared capture settings: which camera to use and the flash mode.
 */
namespace ApplicationService.Contract.Media
{
    public interface ICameraCaptureConfiguration
    {
        Camera Camera { get; }

        Flash Flash { get; }
    }
}
