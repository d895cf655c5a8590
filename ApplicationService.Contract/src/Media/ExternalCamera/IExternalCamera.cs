/*
 * An external camera with a name, an availability flag and the endpoint services it offers; it
 * implements INotifyPropertyChanged, so bindings can follow property changes.
 */
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using System.Collections.Generic;
using System.ComponentModel;

namespace ApplicationService.Contract.Media.ExternalCamera
{
    public interface IExternalCamera : INotifyPropertyChanged
    {
        string Name { get; }

        bool IsAvailable { get; }

        IEnumerable<ICameraEndpointService> CameraEndpointServices { get; }
    }
}
