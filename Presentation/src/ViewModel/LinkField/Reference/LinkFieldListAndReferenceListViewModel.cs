/*
 * Holds a link field list and a link reference list side by side and ties both to its own
 * lifetime.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System.Reactive.Disposables;

namespace Presentation.ViewModel.LinkField.Reference
{
	public class LinkFieldListAndReferenceListViewModel : BaseViewModel
	{
		private readonly LinkFieldListViewModel _linkFieldListViewModel;
		private readonly LinkReferenceListViewModel _linkReferenceListViewModel;

		public LinkFieldListViewModel LinkFieldListViewModel => _linkFieldListViewModel;
		public LinkReferenceListViewModel LinkReferenceListViewModel => _linkReferenceListViewModel;

		public LinkFieldListAndReferenceListViewModel(
			ILogger logger,
			ISchedulerProvider schedulerProvider,
			IEventTracker eventTracker,
			IErrorTracker errorTracker,
			LinkFieldListViewModel linkFieldListViewModel,
			LinkReferenceListViewModel linkReferenceListViewModel) : base(logger, schedulerProvider, eventTracker, errorTracker)
		{
			linkFieldListViewModel.AssertNotNull(nameof(linkFieldListViewModel));
			linkReferenceListViewModel.AssertNotNull(nameof(linkReferenceListViewModel));

			// Both children join this view model's Disposables, so disposing the container
			// disposes them too. The caller hands over ownership when it constructs this view
			// model.
			_linkFieldListViewModel = linkFieldListViewModel.DisposeWith(Disposables);
			_linkReferenceListViewModel = linkReferenceListViewModel.DisposeWith(Disposables);
		}
	}
}
