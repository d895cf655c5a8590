/*
 * Wraps a resource for display and exposes a stream loader that falls back to a placeholder
 * stream. The constructor records whether the resource is already downloaded. LoadResourceAsync
 * either returns the placeholder at once, or loads the resource and substitutes the placeholder if
 * that load faults or yields null. IsDownloaded is reactive and refreshed after each load, so
 * bindings can update once a download completes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Business.Contract.Model.Resource;
using Common.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Resource
{
    public class ResourceViewModel : BaseViewModel, IResourceViewModel
    {
        #region Private Properties

        private readonly IResourcePlaceHolderProvider _resourcePlaceHolderProvider;
        private readonly IResource _resource;
        /// <summary>
        /// When false, a resource that is not yet downloaded is never loaded; callers receive the
        /// placeholder instead.
        /// </summary>
        private readonly bool _loadIfNotDownloaded;

        #endregion

        #region Public Properties

        [Reactive]
        public bool IsDownloaded { get; private set; }

        public virtual FileFormatType FileFormatType => _resource.FileFormatType;

        /// <summary>
        /// Hands out the load method as a delegate so a view can start the load when it needs it.
        /// </summary>
        public Func<Task<Stream>> AsyncResourceLoader => LoadResourceAsync;

        internal IResource Resource => _resource;

        #endregion

        #region Constructors

        public ResourceViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IResourcePlaceHolderProvider resourcePlaceHolderProvider,
            IResource resource,
            bool loadIfNotDownloaded = true)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            resourcePlaceHolderProvider.AssertNotNull(nameof(resourcePlaceHolderProvider));
            resource.AssertNotNull(nameof(resource));

            _resourcePlaceHolderProvider = resourcePlaceHolderProvider;
            _resource = resource;
            _loadIfNotDownloaded = loadIfNotDownloaded;

            IsDownloaded = _resource.IsDownloaded();
        }

        #endregion

        #region Public Methods

        public virtual Task<Stream> LoadResourceAsync()
        {
            if (!IsDownloaded && !_loadIfNotDownloaded)
            {
                return _resourcePlaceHolderProvider.GetResourcePlaceholderAsync(_resource);
            }

            return _resource.LoadResourceAsync().ContinueWith(t =>
            {
                // Re-read after the load, since loading may have downloaded the resource.
                IsDownloaded = _resource.IsDownloaded();
                // Exception is checked first because reading Result on a faulted task would throw;
                // the placeholder task is then waited on inside this continuation.
                return t.Exception != null || t.Result == null
                           ? _resourcePlaceHolderProvider.GetResourcePlaceholderAsync(_resource).Result
                           : t.Result;
            });
        }

        #endregion
    }
}
