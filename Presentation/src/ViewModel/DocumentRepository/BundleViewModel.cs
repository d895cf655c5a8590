/*
 * Presents one bundle as a list item. The constructor checks its dependencies and builds an open
 * command that records a user event and hands this view model to the navigation observer. Each
 * activation binds Name, Color and Subtitle from the bundle and its child documents. Every update
 * is delivered on the main thread, and the subscriptions are disposed with the activation.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Bundle;
using Business.Contract.Service.Bundle;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.DocumentRepository
{
	public class BundleViewModel : ActivableBaseViewModel
	{
		private readonly IBundleService _bundleService;
		private readonly IBundle _bundle;
		private readonly IObserver<BundleViewModel> _navigationObserver;
		private readonly ReactiveCommand<Unit, Unit> _openCommand;

		public BundleViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IBundleService bundleService, IBundle bundle, IObserver<BundleViewModel> navigationObserver) : base(logger, schedulerProvider, eventTracker, errorTracker)
		{
			bundleService.AssertNotNull(nameof(bundleService));
			bundle.AssertNotNull(nameof(bundle));
			navigationObserver.AssertNotNull(nameof(navigationObserver));
			_bundleService = bundleService;
			_bundle = bundle;
			_navigationObserver = navigationObserver;
			// The command pushes this instance rather than the bundle, so the receiver reaches the
			// bundle through the internal Bundle property.
			_openCommand = ReactiveCommand.Create(() => {
				EventTracker.UserEvent($"Open bundle {_bundle}");
				_navigationObserver.OnNext(this);
			});
		}

		protected override void WhenActivated(CompositeDisposable disposables)
		{
			base.WhenActivated(disposables);

			// Trailing slashes are trimmed first because GetFileName returns an empty string for a
			// path ending in a separator; for example "Docs/Reports/" becomes "Docs/Reports" and
			// then "Reports".
			this.WhenAnyValue(x => x._bundle.Title)
				.Select(n => Path.GetFileName(n.TrimEnd('/')))
				.BindTo(this, t => t.Name, SchedulerProvider.MainThreadScheduler)
				.DisposeWith(disposables);

			this.WhenAnyValue(x => x._bundle.Color)
				.BindTo(this, t => t.Color, SchedulerProvider.MainThreadScheduler)
				.DisposeWith(disposables);

			// Switch keeps only the most recent child-document request, so a slower earlier result
			// cannot overwrite the subtitle; the document count fills the localized format string.
			this.WhenAnyValue(x => x._bundle)
				.Select(b => _bundleService.GetChildDocumentsAsync(b).ToObservable())
				.Switch()
				.Select(documents => documents.Count())
				.Select(c => string.Format(Strings.DocumentRepositoryDocumentBrowserFolderItemCountTitle, c))
				.BindTo(this, t => t.Subtitle, SchedulerProvider.MainThreadScheduler)
				.DisposeWith(disposables);
		}

		[Reactive]
		public string Name { get; private set; }

		[Reactive]
		public string Subtitle { get; private set; }

		[Reactive]
		public Color Color { get; private set; }

		public ReactiveCommand<Unit, Unit> OpenCommand => _openCommand;

		internal IBundle Bundle => _bundle;
	}
}
