/*
 * Shows one external camera as a group row in the camera picker, holding that camera's endpoint
 * items as sub-items. When activated, it binds the camera's icon and name to the inherited Icon
 * and Title, and keeps Count equal to the number of sub-items. All three values are delivered on
 * the main-thread scheduler, and the bindings are released with the activation's disposables.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Media.ExternalCamera;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using Common.Reactive.Extensions;

namespace Presentation.ViewModel.Picker.ExternalCamera
{
    public class CameraGroupViewModel : ItemGroupViewModel
    {
        #region Private readonly members

        /// <summary>
        /// Readonly copy of a struct whose own fields are readonly, so the icon and name bound
        /// below cannot change after construction.
        /// </summary>
        private readonly ExternalCameraPickerViewModel.ExternalCameraWrapper _externalCamera;
        #endregion
        public CameraGroupViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ExternalCameraPickerViewModel.ExternalCameraWrapper externalCamera, 
            ReadOnlyObservableCollection<ItemGroupViewModel> subItems)
            : base(logger, schedulerProvider, eventTracker, errorTracker, subItems)
        {
            _externalCamera = externalCamera;
        }

        protected override void WhenActivated(global::System.Reactive.Disposables.CompositeDisposable disposables)
        {
            // Runs the base activation before this class adds its own bindings.
            base.WhenActivated(disposables);
            
            this.WhenAnyValue(x => x._externalCamera.Icon).BindTo(this, t => t.Icon, SchedulerProvider.MainThreadScheduler).DisposeWith(disposables);
            this.WhenAnyValue(x => x._externalCamera.Name).BindTo(this, t => t.Title, SchedulerProvider.MainThreadScheduler).DisposeWith(disposables);
            // Count tracks the sub-item total, converted to int? to match the property. For
            // example, a camera with three endpoints shows Count 3.
            SubItems.ToObservableChangeSet().ToCollection().Select(c => new int?(c.Count)).BindTo(this, t => t.Count, SchedulerProvider.MainThreadScheduler).DisposeWith(disposables);
        }
    }
}
