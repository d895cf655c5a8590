/*
 * Represents one page of form fields as an IGrouping keyed by a localized page label. It exposes
 * the fields as a read-only observable collection that is sorted by position and built only on
 * first access. Enumeration and the CollectionChanged event both forward to Fields, so either one
 * triggers the build. InitFields connects to the source list, sorts it, moves changes onto the
 * main thread scheduler and binds the result. The subscription is added to Disposables, so it
 * lives as long as this view model.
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
using Presentation.Extension;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor
{
    public class FormPageViewModel : ActivableBaseViewModel, IGrouping<string, BaseFormAutoFillFieldViewModel>,
        INotifyCollectionChanged
    {
        private readonly Lazy<ReadOnlyObservableCollection<BaseFormAutoFillFieldViewModel>> _lazyFields;
        private readonly IObservableList<BaseFormAutoFillFieldViewModel> _fields;
        public FormPageViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker,
            int pageNumber, IObservableList<BaseFormAutoFillFieldViewModel> fields)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            fields.AssertNotNull(nameof(fields));
            _fields = fields;
            Page = string.Format(Strings.FormViewerInlineEditorPageNumberingFormat, pageNumber);
            // The Lazy wrapper means InitFields, and its subscription to the source list, run only
            // when Fields is first read.
            _lazyFields = this.CreateLazyReadOnlyObservableCollection(InitFields);
        }

        public string Page { get; }

        public ReadOnlyObservableCollection<BaseFormAutoFillFieldViewModel> Fields => _lazyFields.Value;

        /// <summary>
        /// Key is the formatted page label, not the page number, so grouping consumers see the
        /// display text.
        /// </summary>
        public string Key => Page;

        public IEnumerator<BaseFormAutoFillFieldViewModel> GetEnumerator()
        {
            return Fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Fields.GetEnumerator();
        }

        /// <summary>
        /// Handlers attach directly to the bound collection's event. Adding a handler forces Fields
        /// to be built.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add => ((INotifyCollectionChanged)Fields).CollectionChanged += value;
            remove => ((INotifyCollectionChanged)Fields).CollectionChanged -= value;
        }

        private ReadOnlyObservableCollection<BaseFormAutoFillFieldViewModel> InitFields()
        {
            // Sorts by the first field box's Sort value, then Y, then X. For example, two fields
            // with equal Sort and Y values of 10 and 20 appear in the order 10, 20; with equal Y
            // as well, the smaller X comes first.
            _fields
                .Connect()
                .Sort(SortExpressionComparer<BaseFormAutoFillFieldViewModel>
                    .Ascending(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Sort)
                    .ThenByAscending(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().Y)
                    .ThenByAscending(f => f.FormFieldTemplate.FieldBoxes.FirstOrDefault().X)
                )
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var result)
                .Subscribe()
                .DisposeWith(Disposables);
            // Bind assigns the out variable while the chain is set up, so result is the live
            // collection that later changes update.
            return result;
        }
    }
}
