/*
 * Represents one legend group in the plan viewer: a root legend item plus a read-only observable
 * collection of process template groups. Each process template group is keyed by a factory that
 * returns an image stream, and it enumerates form template groups. Each form template group is
 * keyed by its title and enumerates status strings. Both nested types implement IGrouping, so they
 * can be used wherever LINQ groupings are expected.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Presentation.ViewModel.PlanViewer.Legend
{
    public class PlanViewerProcessTemplateLegendGroupViewModel : ActivableBaseViewModel, IPlanViewerLegendItemViewModel
    {
        /// <summary>
        /// Wraps the given sequence without copying it. Each enumeration calls GetEnumerator on
        /// that sequence again, so a deferred query would be re-run every time.
        /// </summary>
        public class ProcessTemplateLegendGroupInfo : IGrouping<Func<Stream>, FormTemplateLegendGroupInfo>
        {
            private readonly Func<Stream> _imageStream;
            private readonly IEnumerable<FormTemplateLegendGroupInfo> _formTemplateLegendGroups;

            public ProcessTemplateLegendGroupInfo(Func<Stream> imageStream, IEnumerable<FormTemplateLegendGroupInfo> formTemplateLegendGroups)
            {
                _imageStream = imageStream;
                _formTemplateLegendGroups = formTemplateLegendGroups;
            }

            public Func<Stream> ImageStream =>
                _imageStream;
            /// <summary>
            /// The grouping key is the stream factory itself, so comparing keys uses delegate
            /// equality rather than image content.
            /// </summary>
            public Func<Stream> Key =>
                ImageStream;

            public IEnumerator<FormTemplateLegendGroupInfo> GetEnumerator() =>
                _formTemplateLegendGroups.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() =>
                _formTemplateLegendGroups.GetEnumerator();
        }


        public class FormTemplateLegendGroupInfo : IGrouping<string, string>
        {
            private readonly IEnumerable<string> _formStatuses;
            private readonly string _formTemplateTitle;

            public FormTemplateLegendGroupInfo(string formTemplateTitle, IEnumerable<string> formStatuses)
            {
                _formTemplateTitle = formTemplateTitle;
                _formStatuses = formStatuses;
            }

            public string FormTemplateTitle =>
                _formTemplateTitle;
            /// <summary>
            /// Key and FormTemplateTitle return the same stored title. The statuses enumerated are
            /// the strings given to the constructor, in their original order.
            /// </summary>
            public string Key =>
                FormTemplateTitle;

            public IEnumerator<string> GetEnumerator() =>
                _formStatuses.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() =>
                _formStatuses.GetEnumerator();
        }


        private readonly PlanViewerLegendItemViewModel _rootItem;
        private readonly ReadOnlyObservableCollection<ProcessTemplateLegendGroupInfo> _processTemplateLegendItems;

        public PlanViewerProcessTemplateLegendGroupViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            PlanViewerLegendItemViewModel rootItem,
            ReadOnlyObservableCollection<ProcessTemplateLegendGroupInfo> processTemplateLegendItems)
        : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _rootItem = rootItem;
            _processTemplateLegendItems = processTemplateLegendItems;
        }

        public PlanViewerLegendItemViewModel RootItem =>
            _rootItem;

        // Included to ensure list is not garbage collected before all subviewmodels are
        public ReadOnlyObservableCollection<ProcessTemplateLegendGroupInfo> LegendItems =>
            _processTemplateLegendItems;

        /// <summary>
        /// Counts process template groups only, not the form templates or statuses inside them. It
        /// reads the wrapped collection's live count and gives 0 when the collection is empty.
        /// </summary>
        public int SubItemCount =>
            _processTemplateLegendItems.Count;
    }
}
