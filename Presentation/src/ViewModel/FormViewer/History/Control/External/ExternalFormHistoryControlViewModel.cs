/*
 * Drives the external form history control. On first activation it loads the page templates of the
 * current form's template and builds one page view model per template. It then publishes them,
 * sorted by page, on the main thread. Selecting an aggregated history item swaps the displayed
 * field view models, which the delegate derives from that item. The base class's reload and
 * rendering-error channels are re-exposed publicly for the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Autofac;
using Business.Contract.Model.Form;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Context;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.History.Control.External
{
	public class ExternalFormHistoryControlViewModel : BaseFormHistoryControlViewModel
	{
		private readonly IFormService _formService;
		private readonly IExternalFormHistoryControlViewModelDelegate _externalFormHistoryControlViewModelDelegate;
		private readonly Func<IFormPageTemplate, FormViewerFormPageTemplateViewModel> _formViewerFormPageTemplateViewModelFactory;

		public ExternalFormHistoryControlViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext, IObservable<Unit> reloadControlObservable, IFormService formService, IExternalFormHistoryControlViewModelDelegate externalFormHistoryControlViewModelDelegate, Func<IFormPageTemplate, FormViewerFormPageTemplateViewModel> formViewerFormPageTemplateViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext, reloadControlObservable)
		{
			formService.AssertNotNull(nameof(formService));
			externalFormHistoryControlViewModelDelegate.AssertNotNull(nameof(externalFormHistoryControlViewModelDelegate));
			formViewerFormPageTemplateViewModelFactory.AssertNotNull(nameof(formViewerFormPageTemplateViewModelFactory));

			_formService = formService;
			_externalFormHistoryControlViewModelDelegate = externalFormHistoryControlViewModelDelegate;
			_formViewerFormPageTemplateViewModelFactory = formViewerFormPageTemplateViewModelFactory;
		}

		/// <summary>
		/// ReactiveUI.Fody weaves change notification into these [Reactive] properties, so
		/// assigning them updates bound views.
		/// </summary>
		[Reactive]
		public IReadOnlyCollection<FormViewerFormPageTemplateViewModel> FormPageTemplates { get; private set; }

		[Reactive]
		public IEnumerable<IExternalFormHistoryControlFieldViewModel> FormFields { get; private set; }

		[Reactive]
		public IFormViewerCameraInfo CameraInfo { get; set; }

		public IObserver<Exception> RenderingExceptionObserver => base.RenderingExceptionObserver;

		public IObservable<Unit> ReloadFormViewer => ReloadControlObservable;

		protected override void OnFirstActivation()
		{
			base.OnFirstActivation();

			// Each page view model is tied to this view model's Disposables as it is created, so
			// it is disposed along with this view model. The sorted list is wrapped read-only and
			// marshalled to the main thread before binding. The subscription itself is also
			// disposed with the view model.
			_formService.GetFormPageTemplatesAsync(Context.Form.FormTemplate).ToObservable().Select(x => new ReadOnlyCollection<FormViewerFormPageTemplateViewModel>(x.Select(y => _formViewerFormPageTemplateViewModelFactory(y).DisposeWith(Disposables)).OrderBy(p => p.Page).ToList())).ObserveOn(SchedulerProvider.MainThreadScheduler).BindTo(this, t => t.FormPageTemplates).DisposeWith(Disposables);
		}

		public override void ShowAggregatedItemHistoryViewModel(IAggregatedItemHistoryViewModel aggregatedItemHistoryViewModel)
		{
			// A null item clears the displayed fields rather than passing null to the delegate.
			if (aggregatedItemHistoryViewModel == null)
			{
				FormFields = null;
				return;
			}

			FormFields = _externalFormHistoryControlViewModelDelegate.ConvertAggregate(aggregatedItemHistoryViewModel);
		}
	}
}
