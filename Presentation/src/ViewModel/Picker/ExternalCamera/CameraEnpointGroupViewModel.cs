/*
 * Builds a leaf picker row for an external camera endpoint. It copies the endpoint's icon and name
 * into the row's icon and title while the row is active and writes them on the main-thread
 * scheduler.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.ViewModel.Picker.Category;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.ExternalCamera
{
    public class CameraEnpointGroupViewModel : ItemGroupViewModel
    {
        private readonly ExternalCameraPickerViewModel.ExternalCameraEndpointWrapper _cameraEndpoint;

        /// <summary>
        /// Passing null for the child list gives this row an empty SubItems collection, so it is
        /// always a leaf and its Count stays unset.
        /// </summary>
        public CameraEnpointGroupViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, ExternalCameraPickerViewModel.ExternalCameraEndpointWrapper cameraEndpoint) : base(logger, schedulerProvider, eventTracker, errorTracker, null)
        {
            _cameraEndpoint = cameraEndpoint;
        }

        /// <summary>
        /// Lets the external camera picker in the same assembly read the selected endpoint back
        /// from the row.
        /// </summary>
        internal ExternalCameraPickerViewModel.ExternalCameraEndpointWrapper CameraEndpoint => _cameraEndpoint;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The endpoint's icon is bound without going through an icon factory, unlike the
            // category rows, so the wrapper has to supply an icon the view can display as it is.
            this.WhenAnyValue(x => x._cameraEndpoint.Icon)
                .BindTo(this, t => t.Icon, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
            
            this.WhenAnyValue(x => x._cameraEndpoint.Name)
                .BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }
    }
}
