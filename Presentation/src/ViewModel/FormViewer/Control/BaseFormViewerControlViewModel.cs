/*
 * Abstract base for form viewer control view models: it checks and stores the injected form
 * services, the editable flag, the reload and status history streams, and the computation trigger
 * observer, and exposes them to subclasses. Two internal subjects carry rendering exceptions and
 * the field to focus on; values pushed into their observer properties come out of the matching
 * observable properties. The status history stream is shared through a lazily created one-item
 * replay subject, so it is subscribed once and late subscribers still get the latest entry. On
 * first activation the editable stream is bound to IsEditable on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Form.Field;

namespace Presentation.ViewModel.FormViewer.Control
{
	public abstract class BaseFormViewerControlViewModel : ContextualActivableBaseViewModel<IFormContext>
	{
		private readonly IObservable<bool> _isEditable;
		private readonly IObservable<Unit> _reloadControlObservable;
		private readonly IObservable<IFormStatusHistory> _formStatusHistoryObservable;
		private readonly IObserver<IComputationTrigger> _computationTriggerObserver;

		private readonly IFormService _formService;
		private readonly IFormFieldService _formFieldService;

		private readonly ISubject<Exception> _renderingExceptionSubject;
		private readonly ISubject<IFormFieldTemplate> _fieldToFocusOnSubject;

		/// <summary>
		/// Created on first read of FormStatusHistoryObservable; until then the source status
		/// history stream is not subscribed at all.
		/// </summary>
		private readonly Lazy<ReplaySubject<IFormStatusHistory>> _lazyLatestFormStatusHistoryReplaySubject;

		[Reactive]
		public bool IsEditable { get; private set; }

		[Reactive]
		public bool ControlIsVisible { get; set; }

		[Reactive]
		public bool ControlIsLoaded { get; set; }

		protected IFormService FormService => _formService;
		
		protected IFormFieldService FormFieldService => _formFieldService;

		protected IObservable<Unit> ReloadControlObservable => _reloadControlObservable;

		protected IObserver<IComputationTrigger> ComputationTriggerObserver => _computationTriggerObserver;

		/// <summary>
		/// Every read returns a view of the same replay subject, so repeated subscriptions share
		/// one source subscription and each new subscriber immediately receives the most recent
		/// status history, if any has arrived.
		/// </summary>
		protected IObservable<IFormStatusHistory> FormStatusHistoryObservable => _lazyLatestFormStatusHistoryReplaySubject.Value.AsObservable();

		protected IObserver<Exception> RenderingExceptionObserver => _renderingExceptionSubject.AsObserver();

		/// <summary>
		/// Each template pushed through FieldToFocusOnObserver is projected into a
		/// FormFieldTemplateWrapper value carrying only its Id, Page and Property.
		/// </summary>
		public IObservable<FormFieldTemplateWrapper> FieldToFocusOnObservable => _fieldToFocusOnSubject.Select(FormFieldTemplateWrapper.From);

		internal abstract IEnumerable<FormFieldWrapper> FormFieldWrappers { get; }

		/// <summary>
		/// Backed by a plain Subject, so exceptions pushed before a subscriber attaches are not
		/// replayed to it.
		/// </summary>
		internal virtual IObservable<Exception> RenderingExceptionObservable => _renderingExceptionSubject.AsObservable();

		internal virtual IObserver<IFormFieldTemplate> FieldToFocusOnObserver => _fieldToFocusOnSubject.AsObserver();

		protected BaseFormViewerControlViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
			IEventTracker eventTracker, IErrorTracker errorTracker,
			IFormContext formContext, IObservable<bool> isEditable,
			IObservable<Unit> reloadControlObservable, IFormService formService, IFormFieldService formFieldService,
			IObservable<IFormStatusHistory> formStatusHistoryObservable, IObserver<IComputationTrigger> computationTriggerObserver)
			: base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
		{
			// All injected dependencies are asserted before any field is assigned.
			isEditable.AssertNotNull(nameof(isEditable));
			reloadControlObservable.AssertNotNull(nameof(reloadControlObservable));
			formService.AssertNotNull(nameof(formService));
			formFieldService.AssertNotNull(nameof(formFieldService));
			formStatusHistoryObservable.AssertNotNull(nameof(formStatusHistoryObservable));
			computationTriggerObserver.AssertNotNull(nameof(computationTriggerObserver));

			_isEditable = isEditable;
			_reloadControlObservable = reloadControlObservable;
			_formStatusHistoryObservable = formStatusHistoryObservable;
			_computationTriggerObserver = computationTriggerObserver;

			_formService = formService;
			_formFieldService = formFieldService;

			_renderingExceptionSubject = new Subject<Exception>();
			_fieldToFocusOnSubject = new Subject<IFormFieldTemplate>();

			_lazyLatestFormStatusHistoryReplaySubject = new Lazy<ReplaySubject<IFormStatusHistory>>(() =>
			{
				// Special latest replay subject as the observable is stateful, thus takes time to init and can be
				// subscribed multiple times. Act as proxy forwarding new entry to the replay subject.
				var replaySubject = new ReplaySubject<IFormStatusHistory>(1);
				// The forwarding subscription is added to Disposables, so it ends when the view
				// model's disposables are disposed rather than when a subscriber unsubscribes.
				_formStatusHistoryObservable.Subscribe(replaySubject).DisposeWith(Disposables);

				return replaySubject;
			});
		}

		protected override void OnFirstActivation()
		{
			base.OnFirstActivation();

			// ObserveOn moves updates to the main thread before they reach the [Reactive]
			// property, whose change notifications are raised on that thread; the binding is added
			// to Disposables.
			_isEditable.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.BindTo(this, t => t.IsEditable).DisposeWith(Disposables);
		}
	}

	/// <summary>
	/// Value-type snapshot of three template properties, detached from the IFormFieldTemplate it
	/// was built from.
	/// </summary>
	public struct FormFieldTemplateWrapper
	{
		public string Id { get; set; }
		public string Property { get; set; }
		public int Page { get; set; }

		/// <summary>
		/// Copies Id, Page and Property from the given template; a null template would throw a
		/// NullReferenceException on the first property read.
		/// </summary>
		public static FormFieldTemplateWrapper From(IFormFieldTemplate formFieldTemplate)
		{
			return new FormFieldTemplateWrapper
			{
				Id = formFieldTemplate.Id,
				Page = formFieldTemplate.Page,
				Property = formFieldTemplate.Property
			};
		}
	}
}
