/*
 * Read-only view-model wrapper around a dashboard model. The constructor rejects a null dashboard.
 * Every property reads from the wrapped IDashboard at access time, so values follow the model
 * rather than being captured once, but none of them raise change notifications for views.
 */
using System.Collections.Generic;
using Business.Contract.Model.Dashboard;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.DashboardViewer
{
    public class DashboardViewModel : BaseViewModel
    {
        
        #region Members

        private readonly IDashboard _dashboard;

        #endregion

        public DashboardViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDashboard dashboard) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
        {
            dashboard.AssertNotNull(nameof(dashboard));
            _dashboard = dashboard;
        }

        #region Public Properties
        public string Id => _dashboard.Id;

        public string Title => _dashboard.Title;

        public int Sort => _dashboard.Sort;

        public DashboardType Type => _dashboard.Type;

        public string Attributes => _dashboard.Attributes;

        public string ExternalMeta => _dashboard.ExternalMeta;

        public string ExternalReference => _dashboard.ExternalReference;

        #endregion
        /// <summary>
        /// Tags sits outside the properties region but is another public pass-through to the model.
        /// </summary>
        public IReadOnlyCollection<string> Tags => _dashboard.Tags;

        #region Helper Properties

        /// <summary>
        /// Convenience flag for views; equivalent to comparing Type against DashboardType.PowerBIReport.
        /// </summary>
        public bool IsReport => _dashboard.Type == DashboardType.PowerBIReport;

        /// <summary>
        /// Returns the same dashboard instance given to the constructor, for code inside this
        /// assembly.
        /// </summary>
        internal IDashboard Dashboard => _dashboard;

        #endregion
    }
}
