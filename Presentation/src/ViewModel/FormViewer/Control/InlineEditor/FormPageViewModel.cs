/*
 * Groups the inline editor fields of one form page under a localized page label. The incoming live
 * field list is sorted by the first field box's Sort value, then Y, then X, moved to the main
 * thread and bound into a read-only observable collection. That collection is built lazily on the
 * first read of Fields, and enumeration and CollectionChanged both go through Fields, so
 * enumerating the page or attaching a handler starts the binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Form.Field;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.FormViewer.Control.InlineEditor
{
	public class FormPageViewModel : ActivableBaseViewModel, IGrouping<string, BaseFormViewerInlineFieldViewModel>, INotifyCollectionChanged
	{
		private readonly System.Lazy<ReadOnlyObservableCollection<BaseFormViewerInlineFieldViewModel>> _lazyFields;

		private readonly IObservableList<BaseFormViewerInlineFieldViewModel> _fields;

		public FormPageViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
			IEventTracker eventTracker, IErrorTracker errorTracker,
			int pageNumber, IObservableList<BaseFormViewerInlineFieldViewModel> fields)
			: base(logger, schedulerProvider, eventTracker, errorTracker)
		{
			fields.AssertNotNull(nameof(fields));
			
			_fields = fields;

			// PageNumber holds the bare number as text, while Page holds it inserted into the
			// localized numbering format.
			PageNumber = pageNumber.ToString();
			Page = string.Format(Strings.FormViewerInlineEditorPageNumberingFormat, pageNumber);

			_lazyFields =
				this.CreateLazyReadOnlyObservableCollection<BaseFormViewerInlineFieldViewModel>(InitFields);
		}

		public string Page { get; }
		public string PageNumber { get; }

		public ReadOnlyObservableCollection<BaseFormViewerInlineFieldViewModel> Fields => _lazyFields.Value;

		/// <summary>
		/// The grouping key is the formatted page label, not the bare number.
		/// </summary>
		public string Key => Page;

		public IEnumerator<BaseFormViewerInlineFieldViewModel> GetEnumerator() => Fields.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => Fields.GetEnumerator();

		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			// Attaching a handler reads Fields and so forces the lazy collection and its
			// subscription to be created.
			add => ((INotifyCollectionChanged) Fields).CollectionChanged += value;
			remove => ((INotifyCollectionChanged) Fields).CollectionChanged -= value;
		}

		private ReadOnlyObservableCollection<BaseFormViewerInlineFieldViewModel> InitFields()
		{
			// Ordering example: fields whose first boxes have Sort 1 and Sort 2 appear in that
			// order; two with equal Sort and Y values 100 and 50 put the Y 50 field first, and X
			// breaks remaining ties.
			_fields.Connect()
				.Sort(SortExpressionComparer<BaseFormViewerInlineFieldViewModel>.Ascending(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Sort)
					.ThenByAscending(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Y).ThenByAscending(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().X))
				.ObserveOn(SchedulerProvider.MainThreadScheduler)
				.Bind(out var readOnlyFieldsObservableCollection, 25)
				.Subscribe()
				.DisposeWith(Disposables);

			// Items arrive through the main thread scheduler, so the returned collection may still
			// be empty when it is first handed out.
			return readOnlyFieldsObservableCollection;
		}
	}
}
