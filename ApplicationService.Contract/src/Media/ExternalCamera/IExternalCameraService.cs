/*
 * Exposes the external cameras as an observable sequence of camera lists.
 */
using System;
using System.Collections.Generic;

namespace ApplicationService.Contract.Media.ExternalCamera
{
    public interface IExternalCameraService
    {
        IObservable<IEnumerable<IExternalCamera>> GetExternalCameras();
    }
}
