/*
 * Turns a set of link field wrappers into a sorted, fixed list of item view models and offers two
 * commands on it. The constructor copies and sorts the wrappers once with the injected comparer,
 * maps each through the item factory, and exposes the result read-only, so the list never changes
 * after construction. Selecting an item hands its wrapper to the link field service, and back pops
 * the navigation stack. Both commands record a user event before doing their work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model;
using Business.Contract.Service.Document;
using Presentation.Contract.Context;
using Xamarin.Essentials;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.LinkField
{
    public class LinkFieldListViewModel : BaseViewModel
    {
        private readonly ReadOnlyObservableCollection<LinkFieldItemViewModel> _readOnlyLinkFieldViewModels;
        private readonly ReactiveCommand<LinkFieldItemViewModel, Unit> _selectLinkFieldCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly INavigationService _navigationService;
        private readonly IComparer<LinkFieldWrapper> _linkFieldComparer;
        private readonly Func<LinkFieldWrapper, LinkFieldItemViewModel> _linkFieldItemViewModelFactory;
        private readonly ILinkFieldService<LinkFieldWrapper> _linkFieldService;

        public LinkFieldListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IComparer<LinkFieldWrapper> linkFieldWrapperComparer,
            Func<LinkFieldWrapper, LinkFieldItemViewModel> linkFieldItemViewModelFactory,
            ILinkFieldService<LinkFieldWrapper> linkFieldService,
            IEnumerable<LinkFieldWrapper> linkFieldWrappers)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull("navigationService");
            linkFieldWrapperComparer.AssertNotNull("linkFieldWrapperComparer");
            linkFieldItemViewModelFactory.AssertNotNull("linkFieldItemViewModelFactory");
            linkFieldService.AssertNotNull("linkFieldService");
            linkFieldWrappers.AssertNotNull("linkFieldWrappers");

            _navigationService = navigationService;
            _linkFieldComparer = linkFieldWrapperComparer;
            _linkFieldItemViewModelFactory = linkFieldItemViewModelFactory;
            _linkFieldService = linkFieldService;

            // Copying first enumerates the input once and sorts a private list, leaving the
            // caller's sequence untouched. For example, wrappers A, B, C that the comparer ranks
            // C, A, B yield item view models in the order C, A, B. List.Sort is not stable, so
            // wrappers the comparer calls equal may swap places.
            var copy = linkFieldWrappers.ToList();
            copy.Sort(_linkFieldComparer);
            _readOnlyLinkFieldViewModels =
                new ReadOnlyObservableCollection<LinkFieldItemViewModel>(
                    new ObservableCollection<LinkFieldItemViewModel>(copy.Select(_linkFieldItemViewModelFactory)));

            _selectLinkFieldCommand = ReactiveCommand.CreateFromTask<LinkFieldItemViewModel>( async vm =>
                {
                    // A null parameter makes the command complete without recording an event or
                    // calling the service.
                    if (vm == null)
                    {
                        return;
                    }
                    EventTracker.UserEvent("Select link field");
                    // Cancellation thrown by the service ends the command quietly, while any other
                    // exception escapes the command to the handling attached by HandleException.
                    try
                    {
                        await _linkFieldService.ManageLinkFieldAsync(vm.LinkFieldWrapper);
                    }
                    catch (OperationCanceledException)
                    {
                        // Ignore
                    }
                })
                .HandleException(this);

            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                // The returned task is the command's work, so the command stays executing until
                // the pop completes.
                return _navigationService.PopNavigationStackAsync(false);
            })
                .HandleException(this);
        }

        public ReadOnlyObservableCollection<LinkFieldItemViewModel> Links =>
            _readOnlyLinkFieldViewModels;

        public ReactiveCommand<LinkFieldItemViewModel, Unit> SelectLinkFieldCommand => _selectLinkFieldCommand;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
    }
}
