/*
 * Wraps another item service so that creating items also opens a screen for them. Each add call is
 * first delegated to the wrapped service. The returned contexts are then checked by type, and an
 * issue edit view or a process detail view is pushed onto the navigation stack. The view models
 * are not built here: factory lambdas are handed to the navigation service. ObserveCanAddItem
 * passes straight through, so the wrapper does not change whether adding is possible.
 */
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Service.Item;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Process.Detail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Item
{
    public class EditItemOnCreationItemServiceDecorator : IItemService
    {
        /// <summary>
        /// All four dependencies are required. Each factory takes the contexts plus optional
        /// options and produces the view model for the pushed screen.
        /// </summary>
        public EditItemOnCreationItemServiceDecorator(IItemService innerService, INavigationService navigationService, Func<IEnumerable<IIssueContext>, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> issueEditViewModelFactory, Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> processDetailViewModelFactory)
        {
            innerService.AssertNotNull(nameof(innerService));
            navigationService.AssertNotNull(nameof(navigationService));
            issueEditViewModelFactory.AssertNotNull(nameof(issueEditViewModelFactory));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));

            _innerService = innerService;
            _navigationService = navigationService;
            _issueEditViewModelFactory = issueEditViewModelFactory;
            _processDetailViewModelFactory = processDetailViewModelFactory;
        }

        public async Task<IItemContext> AddItemAsync(AddItemOptions options)
        {
            // The inner service creates the item before any navigation, so the screen always
            // receives a context that already exists. If the inner call throws, nothing is pushed.
            var itemContext = await _innerService.AddItemAsync(options);

            // A context that is neither an issue nor a process is returned without opening any
            // screen.
            if (itemContext is IIssueContext issueContext)
            {
                await _navigationService.PushToNavigationStackAsync(() => _issueEditViewModelFactory(new[] { issueContext }, IssueEditViewModel.IssueEditOptions.From(IssueEditViewModel.Mode.Add, true, false, false)), true);
            }
            else if (itemContext is IProcessContext processContext)
            {
                await _navigationService.PushToNavigationStackAsync(() => _processDetailViewModelFactory(processContext, ProcessDetailViewModel.ProcessDetailOptions.From(true, true)), true);
            }

            return itemContext;
        }

        public async Task<IEnumerable<IItemContext>> AddItemsAsync(AddItemOptions options)
        {
            IEnumerable<IItemContext> itemContexts = await _innerService.AddItemsAsync(options);

            // Contexts are split by type, and a context that implements both interfaces lands in
            // both lists.
            var issueContexts = itemContexts.Where(ctx => ctx is IIssueContext).Cast<IIssueContext>().ToList();
            var processContexts = itemContexts.Where(ctx => ctx is IProcessContext).Cast<IProcessContext>().ToList();

            // Issues take priority. If two issues and one process are created, a single edit
            // screen opens for the two issues and the process gets no screen.
            if (issueContexts.Count > 0)
            {
                await _navigationService.PushToNavigationStackAsync(() => _issueEditViewModelFactory(issueContexts, IssueEditViewModel.IssueEditOptions.From(IssueEditViewModel.Mode.Add, true, false, false)), true);
            }
            else
            {
                // When there are no issues, a process detail screen opens only if exactly one
                // process was created. Zero, two or more processes open nothing.
                switch (processContexts.Count)
                {
                    case 1 when processContexts.FirstOrDefault() is IProcessContext processContext:
                        await _navigationService.PushToNavigationStackAsync(() => _processDetailViewModelFactory(processContext, ProcessDetailViewModel.ProcessDetailOptions.From(true, true)), true);
                        break;
                }
            }

            return itemContexts;
        }

        public IObservable<bool> ObserveCanAddItem(AddItemOptions options)
        {
            return _innerService.ObserveCanAddItem(options);
        }

        private readonly IItemService _innerService;
        private readonly INavigationService _navigationService;
        private readonly Func<IEnumerable<IIssueContext>, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> _issueEditViewModelFactory;
        private readonly Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> _processDetailViewModelFactory;
    }
}
