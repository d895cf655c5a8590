/*
 * Exposes a form status to the form viewer as read-only editing and lifecycle flags, alongside the
 * logging, scheduling and tracking services that the base view model receives. The constructor
 * rejects a null status, then reads each value from it and stores it in its own property.
 */
using Business.Contract.Model.Form.FormStatus;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Common.Extension;

namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor.ItemViewModel
{
	public partial class FormViewerFormStatusViewModel : BaseViewModel
	{
		private readonly IFormStatus _formStatus;

		public bool ConditionalEditing { get; }
		/// <summary>
		/// Unlike the boolean flags, this property holds the same collection instance that the
		/// status returned, not a snapshot of its contents.
		/// </summary>
		public System.Collections.Generic.IReadOnlyCollection<string> EditableFormFieldTags { get; }
		public bool IsDraft { get; }
		public bool IsInitial { get; }
		public bool IsPassed { get; }
		public bool IsTerminal { get; }

		private void ValidateArgumentIsNotNull<T>(string argName, T arg) where T : class => arg.AssertNotNull(argName);

		/// <summary>
		/// The base view model is built before the status is checked, so its own argument checks
		/// run first.
		/// </summary>
		public FormViewerFormStatusViewModel(
			ILogger logger,
			ISchedulerProvider schedulerProvider,
			IEventTracker eventTracker,
			IErrorTracker errorTracker,
			IFormStatus formStatus)
			: base(
				  logger,
				  schedulerProvider,
				  eventTracker,
				  errorTracker)
		{
			// A null status fails here rather than on the first flag read below.
			this.ValidateArgumentIsNotNull(nameof(formStatus), formStatus);

			this._formStatus = formStatus;
			// Flags are copied once at construction, so later changes to the status object are not
			// reflected here.
			this.ConditionalEditing = formStatus.ConditionalEditing;
                
			this.EditableFormFieldTags = formStatus.EditableFormFieldTags;
			this.IsDraft = formStatus.IsDraft;
			this.IsInitial = formStatus.IsInitial;
			this.IsPassed = formStatus.IsPassed;
			this.IsTerminal = formStatus.IsTerminal;
		}
	}
}
