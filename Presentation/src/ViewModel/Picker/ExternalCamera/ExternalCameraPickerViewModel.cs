/*
 * Runs a picker that lists external camera endpoints grouped by camera and reports either the
 * user's choice or a cancellation. On each activation it subscribes to the live endpoint
 * collection. Every change rebuilds the whole list: endpoints are grouped by camera and ordered by
 * camera name, and each group becomes a camera group with endpoint children. If a group has a
 * single endpoint and the options allow it, it becomes one endpoint item instead. Items pass
 * through a SourceList bound on the main thread. The commands may pop navigation and then publish
 * a result through ActionObservable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Media.ExternalCamera;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.ExternalCamera
{
    public class ExternalCameraPickerViewModel : ActivableBaseViewModel
    {
        #region Private members

        /// <summary>
        /// Builds a camera group row from a camera and its endpoint child items, which are created
        /// beforehand.
        /// </summary>
        private readonly Func<ExternalCameraWrapper, ReadOnlyObservableCollection<ItemGroupViewModel>,
            CameraGroupViewModel> _externalCameraGroupViewModelFactory;

        /// <summary>
        /// Builds an endpoint row. The bool is passed as true only for the single-endpoint shortcut
        /// and as false for children inside a camera group.
        /// </summary>
        private readonly Func<ExternalCameraEndpointWrapper, bool, CameraEnpointGroupViewModel>
            _cameraEndpointGroupViewModelFactory;

        #endregion

        #region Private readonly members

        private readonly ExternalCameraPickerOptions _pickerOptions;

        private readonly INavigationService _navigationService;

        private readonly string _title;

        private readonly string _message;

        private readonly ReadOnlyObservableCollection<ExternalCameraEndpointWrapper> _cameraEndpoints;

        private readonly bool _closeWhenValueSelected;

        /// <summary>
        /// Holds the latest result so a subscriber that arrives after a selection still receives
        /// it.
        /// </summary>
        private readonly ISubject<DataInputResult<ExternalCameraEndpointWrapper>> _actionSubject;

        /// <summary>
        /// Mutable list that each rebuild replaces. _items is its bound read-only view.
        /// </summary>
        private readonly SourceList<ItemGroupViewModel> _itemSourceList;

        private readonly ReadOnlyObservableCollection<ItemGroupViewModel> _items;

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;

        private readonly ReactiveCommand<ItemGroupViewModel, Unit> _selectItemCommand;
        #endregion

        public ExternalCameraPickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ReadOnlyObservableCollection<ExternalCameraEndpointWrapper> cameraEndpoints,
            Func<ExternalCameraWrapper,ReadOnlyObservableCollection<ItemGroupViewModel>,CameraGroupViewModel> externalCameraGroupViewModelFactory,
            Func<ExternalCameraEndpointWrapper,bool, CameraEnpointGroupViewModel> cameraEndpointGroupViewModelFactory,
            ExternalCameraPickerOptions? pickerOptions = null
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            cameraEndpoints.AssertNotNull(nameof(cameraEndpoints));
            externalCameraGroupViewModelFactory.AssertNotNull(
                nameof(externalCameraGroupViewModelFactory));
            cameraEndpointGroupViewModelFactory.AssertNotNull(nameof(cameraEndpointGroupViewModelFactory));

            _navigationService = navigationService;
            _cameraEndpoints = cameraEndpoints;
            _externalCameraGroupViewModelFactory = externalCameraGroupViewModelFactory;
            _cameraEndpointGroupViewModelFactory = cameraEndpointGroupViewModelFactory;

            // Default() gives an all-default struct, so both flags are false. This differs from
            // From(), whose flags default to true.
            _pickerOptions = pickerOptions ?? ExternalCameraPickerOptions.Default();
            _title = _pickerOptions.Title;
            _message = _pickerOptions.Message;
            _closeWhenValueSelected = _pickerOptions.CloseWhenValueSelected;

            // Seeded with null, which ActionObservable filters out, so nothing is reported before
            // the user acts.
            _actionSubject = new BehaviorSubject<DataInputResult<ExternalCameraEndpointWrapper>>(null);
            _itemSourceList = new SourceList<ItemGroupViewModel>();

            // This binding lives for the whole view model rather than one activation, and it
            // assigns the readonly _items in the constructor.
            _itemSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _items)
                .Subscribe()
                .DisposeWith(Disposables);

            // Pops the page first and only then emits Cancel. If the pop throws, the await skips
            // the emit.
            _cancelCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Back");
                    await _navigationService.PopNavigationStackAsync();
                    _actionSubject.OnNext(DataInputResult<ExternalCameraEndpointWrapper>.Cancel);
                })
                .HandleException(this);
            
            _selectItemCommand = ReactiveCommand.CreateFromTask<ItemGroupViewModel>(async (vm) =>
                {
                    // Only endpoint rows produce a result. Selecting a camera group row returns
                    // without doing anything here.
                    if (vm is not CameraEnpointGroupViewModel cameraEndpointGroupViewModel)
                    {
                        return;
                    }

                    var endpoint = cameraEndpointGroupViewModel.CameraEndpoint;
                    EventTracker.UserEvent($"Select Item [{endpoint.ExternalCameraWrapper.Name} - {endpoint.Name}]");
                    // When closing is off, the picker stays open, and each further selection emits
                    // another result.
                    if (_closeWhenValueSelected)
                    {
                        await _navigationService.PopNavigationStackAsync();
                    }

                    _actionSubject.OnNext(DataInputResult<ExternalCameraEndpointWrapper>.Set(cameraEndpointGroupViewModel.CameraEndpoint));
                }).HandleException(this);
        }

        #region Public properties

        public string Title => _title;

        public string Message => _message;

        [Reactive] public bool LoadingInProgress { get; set; }
        
        public ReadOnlyObservableCollection<ItemGroupViewModel> Items => _items;

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveCommand<ItemGroupViewModel, Unit> SelectItemCommand => _selectItemCommand;

        /// <summary>
        /// Hides the null seed, so subscribers only see Cancel or Set results.
        /// </summary>
        internal IObservable<DataInputResult<ExternalCameraEndpointWrapper>> ActionObservable => _actionSubject.Where(x => x != null).AsObservable();

        #endregion

        #region BaseActivable

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Binds loading only when an observable was supplied. Otherwise LoadingInProgress
            // keeps its default of false.
            if (_pickerOptions.LoadingInProgress != null)
            {
                _pickerOptions.LoadingInProgress.ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.LoadingInProgress ).DisposeWith(disposables);
            }

            // ToCollection emits the full current collection on every change, so any add or remove
            // rebuilds every row.
            _cameraEndpoints.ToObservableChangeSet().ToCollection().Subscribe(c =>
            {
                // Grouping uses the struct's default value equality, so wrappers with equal
                // camera, icon and name fall into one group. Example: camera "B" with two
                // endpoints and camera "A" with one give A's row first, then B's group with two
                // children.
                List<IGrouping<ExternalCameraWrapper, ExternalCameraEndpointWrapper>> orderedGroups = c.GroupBy(x => x.ExternalCameraWrapper).OrderBy(x => x.Key.Name).ToList();

                var items = new List<ItemGroupViewModel>();
                
                foreach (var group in orderedGroups)
                {
                    var externalCameraWrapper = group.Key;
                    var endpoints = group.ToList();

                    // With Default() options this flag is false, so even single-endpoint cameras
                    // become groups.
                    if (endpoints.Count == 1 && _pickerOptions.ShowCameraOnlyWhenOnlyOneEndpoint)
                    {
                        var singleEndpoint = endpoints.First();
                        
                        // Keeps the camera and the endpoint service but takes the camera's icon
                        // and name, so the row reads as the camera itself.
                        var modifiedEndpoint = new ExternalCameraEndpointWrapper(singleEndpoint.ExternalCameraWrapper, singleEndpoint.CameraEndpointService, singleEndpoint.ExternalCameraWrapper.Icon, singleEndpoint.ExternalCameraWrapper.Name);
                        items
                            .Add(_cameraEndpointGroupViewModelFactory.Invoke(modifiedEndpoint,true));
                        continue;
                    }
                    
                    // Child rows are created fresh on each rebuild and placed in a fixed
                    // collection, so the group's Count stays constant until the next rebuild.
                    items.Add(_externalCameraGroupViewModelFactory.Invoke(externalCameraWrapper, new ReadOnlyObservableCollection<ItemGroupViewModel>(new ObservableCollection<ItemGroupViewModel>(endpoints.Select(x=>_cameraEndpointGroupViewModelFactory.Invoke(x,false))))));
                }
                
                // Edit applies the clear and the refill as one batch, so the bound list gets a
                // single change rather than passing through an empty state.
                _itemSourceList.Edit(l =>
                {
                    l.Clear();
                    l.AddRange(items);
                });

            }).DisposeWith(disposables);
        }

        #endregion

        #region Classes

        /// <summary>
        /// Value type pairing a camera with its display icon and name. Its field-wise equality
        /// decides how endpoints are grouped.
        /// </summary>
        public struct ExternalCameraWrapper
        {
            private readonly string _name;

            private readonly IFontBasedIcon _icon;

            private readonly IExternalCamera _externalCamera;

            public ExternalCameraWrapper (
                IExternalCamera externalCamera,
                IFontBasedIcon icon,
                string name)
            {
                _externalCamera = externalCamera;
                _icon = icon;
                _name = name;
            }

            public string Name => _name;

            public IFontBasedIcon Icon => _icon;

            internal IExternalCamera ExternalCamera => _externalCamera;
        }
        
        /// <summary>
        /// Value type for one endpoint. It carries its camera wrapper so endpoints can be grouped
        /// by camera and selection events can name both.
        /// </summary>
        public struct ExternalCameraEndpointWrapper
        {
            private readonly string _name;

            private readonly IFontBasedIcon _icon;

            private readonly ExternalCameraWrapper _cameraWrapper;

            private readonly ICameraEndpointService _endpointService;
            
            public ExternalCameraEndpointWrapper (
                ExternalCameraWrapper cameraWrapper,
                ICameraEndpointService endpointService,
                IFontBasedIcon icon,
                string name)
            {
                _cameraWrapper = cameraWrapper;
                _endpointService = endpointService;
                _icon = icon;
                _name = name;
            }
            
            public string Name => _name;

            public IFontBasedIcon Icon => _icon;
            
            internal ExternalCameraWrapper ExternalCameraWrapper => _cameraWrapper;

            internal ICameraEndpointService CameraEndpointService => _endpointService;
        }

        /// <summary>
        /// Picker settings: whether to close on selection, whether to collapse single-endpoint
        /// cameras, title, message and an optional loading stream.
        /// </summary>
        public struct ExternalCameraPickerOptions
        {
            private ExternalCameraPickerOptions(
                bool closeWhenValueSelected,
                bool showCameraOnlyWhenOnlyOneEndpoint,
                string title,
                string message,
                IObservable<bool> loadingInProgress)
            {
                CloseWhenValueSelected = closeWhenValueSelected;
                Title = title;
                Message = message;
                ShowCameraOnlyWhenOnlyOneEndpoint = showCameraOnlyWhenOnlyOneEndpoint;
                LoadingInProgress = loadingInProgress;
            }

            public bool CloseWhenValueSelected { get; }

            public string Title { get; }

            public string Message { get; }
            public bool ShowCameraOnlyWhenOnlyOneEndpoint { get; }

            public IObservable<bool> LoadingInProgress { get; }

            /// <summary>
            /// Returns false flags and null title, message and loading stream.
            /// </summary>
            public static ExternalCameraPickerOptions Default()
            {
                return new ExternalCameraPickerOptions();
            }

            /// <summary>
            /// Unlike Default(), both flags default to true here.
            /// </summary>
            public static ExternalCameraPickerOptions From(
                bool closeWhenValueSelected = true,
                bool showCameraOnlyWhenOnlyOneEndpoint = true,
                string title = null,
                string message = null,
                IObservable<bool> loadingInProgress = null)
            {
                return new ExternalCameraPickerOptions(closeWhenValueSelected, showCameraOnlyWhenOnlyOneEndpoint, title, message, loadingInProgress);
            }
        }
        #endregion

    }
}
