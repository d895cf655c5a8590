/*
 * Models one plan viewer legend group whose entries are issue template images, each paired with
 * the status titles shown beside it. The view model keeps a root legend item and a read-only
 * observable collection of these groups. It only reads that collection, so LegendItems and
 * SubItemCount always reflect whatever the owner has put in it at the moment they are read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.PlanViewer.Legend
{
    public class PlanViewerIssueTemplateLegendGroupViewModel : ActivableBaseViewModel, IPlanViewerLegendItemViewModel
    {
        private readonly PlanViewerLegendItemViewModel _rootItem;
        private readonly ReadOnlyObservableCollection<IssueTemplateLegendGroupInfo> _issueTemplateLegendItems;

        public PlanViewerIssueTemplateLegendGroupViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            PlanViewerLegendItemViewModel rootItem,
            ReadOnlyObservableCollection<IssueTemplateLegendGroupInfo> issueTemplateLegendItems)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _rootItem = rootItem;
            _issueTemplateLegendItems = issueTemplateLegendItems;
        }

        public PlanViewerLegendItemViewModel RootItem => _rootItem;

        public ReadOnlyObservableCollection<IssueTemplateLegendGroupInfo> LegendItems => _issueTemplateLegendItems;

        /// <summary>
        /// This is read from the collection on each access, so it follows additions and removals.
        /// PlanViewerLegendListViewModel's select command ignores any entry whose count is zero.
        /// </summary>
        public int SubItemCount => _issueTemplateLegendItems.Count;

        /// <summary>
        /// Exposed as an IGrouping so it can be used like a LINQ GroupBy result, with the image
        /// stream factory as the key and the status titles as the elements.
        /// </summary>
        public class IssueTemplateLegendGroupInfo : IGrouping<Func<Stream>, string>
        {
            private readonly Func<Stream> _imageStream;
            private readonly IEnumerable<string> _statusTitles;

            public IssueTemplateLegendGroupInfo(Func<Stream> imageStream, IEnumerable<string> statusTitles)
            {
                _imageStream = imageStream;
                _statusTitles = statusTitles;
            }

            public Func<Stream> ImageStream => _imageStream;

            public Func<Stream> Key => ImageStream;

            public IEnumerator<string> GetEnumerator()
            {
                // Each enumeration asks the stored sequence for a new enumerator, so a deferred
                // query passed in is evaluated again every time.
                return _statusTitles.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _statusTitles.GetEnumerator();
            }
        }
    }
}
