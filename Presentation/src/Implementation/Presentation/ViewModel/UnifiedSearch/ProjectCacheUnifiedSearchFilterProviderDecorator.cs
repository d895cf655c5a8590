/*
 * Wraps another filter provider and remembers its filter lists per subcategory id, so repeated
 * lookups skip the inner provider. The cache is emptied whenever the project manager's current
 * project changes to one with a different id. This keeps cached filters scoped to a single
 * project.
 */
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Business.Contract.Model.Category;
using Business.Contract.Model.Project;
using Common.Extension;
using Common.Reactive;
using Presentation.Contract.Manager;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch
{
    public class ProjectCacheUnifiedSearchFilterProviderDecorator : DisposableReactiveObject, IUnifiedSearchFilterProvider
    {
        private readonly IProjectManager _projectManager;
        private readonly IUnifiedSearchFilterProvider _innerFilterProvider;
        private IProject _project;
        private IDictionary<string, IList<FilterViewModel>> _cachedFilters;

        public ProjectCacheUnifiedSearchFilterProviderDecorator(IProjectManager projectManager, IUnifiedSearchFilterProvider innerFilterProvider)
        {
            projectManager.AssertNotNull(nameof(projectManager));

            _projectManager = projectManager;
            _innerFilterProvider = innerFilterProvider;
            _cachedFilters = new Dictionary<string, IList<FilterViewModel>>();

            // WhenAnyValue also emits the current value at subscription, so _project is set at
            // construction. A change between two null projects leaves the cache intact because
            // both ids compare as null.
            _projectManager.WhenAnyValue(m => m.CurrentProject).Subscribe(currentProject =>
            {
                if (_project?.Id != currentProject?.Id)
                {
                    _cachedFilters.Clear();
                    _project = currentProject;
                }
            }).DisposeWith(Disposables);
        }

        public IEnumerable<FilterViewModel> GetFilters(ISubcategory subcategory = null)
        {
            // Requests without a subcategory all share one fallback key.
            if (_cachedFilters.TryGetValue(subcategory?.Id ?? "", out var filters))
            {
                return filters;
            }

            // If the inner provider returns null, null is cached and returned on later calls
            // without asking the inner provider again.
            var filtersFromInner = _innerFilterProvider.GetFilters(subcategory)?.ToList();
            _cachedFilters.Add(subcategory?.Id ?? "", filtersFromInner);
            return filtersFromInner;
        }
    }
}
