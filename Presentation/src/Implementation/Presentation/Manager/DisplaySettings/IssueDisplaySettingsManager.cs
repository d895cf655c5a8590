/*
 * Turns the issue display settings stream into a stream of the presentation-side issue settings
 * interface by wrapping each business value from the service in a private decorator. The decorator
 * renames the issue-specific flags to the shared item flag names the views read. The base
 * constructor receives only the project manager; the service is kept here and used only when
 * ObserveDisplaySettings builds the stream.
 */
using System;
using System.Reactive.Linq;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Item.Summary;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.Manager.DisplaySettings
{
    /// <summary>
    /// Supplies issue display settings, wrapping each value from the issue settings service.
    /// </summary>
    public class IssueDisplaySettingsManager : BaseDisplaySettingsManager<IIssueDisplaySettings>
    {
        private readonly IIssueDisplaySettingsService _issueDisplaySettingsService;

        public IssueDisplaySettingsManager(IProjectManager projectManager, IIssueDisplaySettingsService issueDisplaySettingsService) : base(projectManager)
        {
            issueDisplaySettingsService.AssertNotNull(nameof(issueDisplaySettingsService));
            _issueDisplaySettingsService = issueDisplaySettingsService;
        }

        /// <summary>
        /// Creates a new decorator for each emitted value, so the published reference changes on
        /// every update even when the settings are equal.
        /// </summary>
        protected override IObservable<IIssueDisplaySettings> ObserveDisplaySettings() =>
            _issueDisplaySettingsService.ObserveIssueDisplaySettings().Select(settings => new IssueDisplaySettingsDecorator(settings));

        /// <summary>
        /// Adapts the business issue display settings to the presentation interface.
        /// </summary>
        private class IssueDisplaySettingsDecorator : ReactiveObject, IIssueDisplaySettings
        {
            /// <summary>
            /// Each getter reads this wrapped value on every call, and nothing is copied or cached.
            /// The decorator raises no property changes of its own, so a change arrives only as a
            /// new decorator on the stream.
            /// </summary>
            private readonly IssueDisplaySettings _issueDisplaySettings;

            public IssueDisplaySettingsDecorator(IssueDisplaySettings issueDisplaySettings)
            {
                _issueDisplaySettings = issueDisplaySettings;
            }

            /// <summary>
            /// Drawing and location flags keep their names. Every property below them maps an
            /// Issue-named flag to the matching Item-named one; for example, ShowItemTitle returns
            /// ShowIssueTitle.
            /// </summary>
            public bool ShowDrawingTitle => _issueDisplaySettings.ShowDrawingTitle;

            public bool ShowLocationTitle => _issueDisplaySettings.ShowLocationTitle;

            public bool ShowItemClientId => _issueDisplaySettings.ShowIssueClientId;

            public bool ShowItemTitle => _issueDisplaySettings.ShowIssueTitle;

            public bool ShowItemSubtitle => _issueDisplaySettings.ShowIssueSubtitle;

            public bool ShowItemThumbnail => _issueDisplaySettings.ShowIssueThumbnail;

            public bool ShowItemLabel => _issueDisplaySettings.ShowIssueLabel;

            public bool ShowItemCreatedBy => _issueDisplaySettings.ShowIssueCreatedBy;

            public bool ShowItemCreatedDate => _issueDisplaySettings.ShowIssueCreatedDate;

            public bool ShowItemReceivedDate => _issueDisplaySettings.ShowIssueReceivedDate;

            public bool ShowItemDocumentCount => _issueDisplaySettings.ShowIssueDocumentCount;

            /// <summary>
            /// This is the item-count flag under the shared Item prefix, which gives the doubled
            /// name. It is fed by ShowIssueItemCount.
            /// </summary>
            public bool ShowItemItemCount => _issueDisplaySettings.ShowIssueItemCount;

            public bool ShowItemPercentage => _issueDisplaySettings.ShowIssuePercentage;

            public bool ShowItemStatus => _issueDisplaySettings.ShowIssueStatus;
        }
    }
}
