/*
 * Holds the selected external camera and the selected photo-taking endpoint service. Both can be
 * set, and changes raise property-change notifications.
 */
using System.ComponentModel;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;

namespace Presentation.Contract.Manager
{
    public interface IExternalCameraManager : INotifyPropertyChanged
    {
        IExternalCamera SelectedCamera { get; set; }
        IPhotoTakingEndpointService SelectedPhotoTakingEndpointService { get; set; }
    }
}
