/*
 * Base contract for every external camera endpoint, exposing only its name.
 */
namespace ApplicationService.Contract.Media.ExternalCamera.Enpoint
{
    public interface ICameraEndpointService
    {
        string Name { get; }
    }
}
