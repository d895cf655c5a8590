/*
 * Finds the process the current form is linked to and turns it into a location context. Each call
 * takes a new filter builder from the factory, limits it to processes whose linked form has the
 * current form's id, runs the process search and converts the first hit.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Extension.Entity.Process;
using Presentation.ViewModel.LinkField;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Form
{
    public class FormLocationContextResolver : ILocationContextResolver
    {
        private readonly IProcessSearchService _processSearchService;
        private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _filterBuilderFactory;
        private readonly IFormContext _formContext;

        public FormLocationContextResolver(IProcessSearchService processSearchService,
            Func<ISearchWithFieldFilterBuilder<IProcess>> filterBuilderFactory, IFormContext formContext)
        {
            processSearchService.AssertNotNull(nameof(processSearchService));
            filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));
            formContext.AssertNotNull(nameof(formContext));

            _processSearchService = processSearchService;
            _filterBuilderFactory = filterBuilderFactory;
            _formContext = formContext;
        }

        public async Task<ILocationContext> ResolveItemContextAsync()
        {
            var filterBuilder = _filterBuilderFactory();
            // Copied into a local so the filter expression captures the id as read now rather than
            // the form context itself.
            var formId = _formContext.Form.Id;

            filterBuilder.AddLinkedEntityAttributeFilter<IForm>(i => i.Id == formId);

            // With no matching process FirstOrDefault yields null, which is passed to
            // ToProcessContext as is; with several matches only the first in search order is used.
            return (await _processSearchService.SearchProcessesAsync(filterBuilder.Build()))
                .FirstOrDefault()
                .ToProcessContext();
        }
    }
}
