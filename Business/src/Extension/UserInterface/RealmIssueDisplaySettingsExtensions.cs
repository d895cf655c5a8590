/*
 * Resets an issue display settings object to its default visibility flags and timestamps. It
 * changes the passed instance in place and returns it, so the call can be chained.
 */
namespace Business.Extension.UserInterface
{
    #region Imports

    using Data.RealmDatabase.Model.UserInterface;
    using System;

    #endregion

    #region Class Definition

    public static class RealmIssueDisplaySettingsExtensions
    {
        public static RealmIssueDisplaySettings InitializeToDefault(this RealmIssueDisplaySettings realmIssueDisplaySettings)
        {
            // DateTimeOffset.Now is read separately for each timestamp, so CreatedDate and
            // LastModifiedDate can differ by a few ticks.
            realmIssueDisplaySettings.CreatedDate = DateTimeOffset.Now;
            realmIssueDisplaySettings.LastModifiedDate = DateTimeOffset.Now;
            // By default ten items are shown: the drawing and location titles, client id, document
            // and item counts, label, status, subtitle, thumbnail and title. The creator, created
            // and received dates, and percentage stay hidden.
            realmIssueDisplaySettings.ShowDrawingTitle = true;
            realmIssueDisplaySettings.ShowIssueClientId = true;
            realmIssueDisplaySettings.ShowIssueCreatedBy = false;
            realmIssueDisplaySettings.ShowIssueCreatedDate = false;
            realmIssueDisplaySettings.ShowIssueReceivedDate = false;
            realmIssueDisplaySettings.ShowIssueDocumentCount = true;
            realmIssueDisplaySettings.ShowIssueItemCount = true;
            realmIssueDisplaySettings.ShowIssueLabel = true;
            realmIssueDisplaySettings.ShowIssuePercentage = false;
            realmIssueDisplaySettings.ShowIssueStatus = true;
            realmIssueDisplaySettings.ShowIssueSubtitle = true;
            realmIssueDisplaySettings.ShowIssueThumbnail = true;
            realmIssueDisplaySettings.ShowIssueTitle = true;
            realmIssueDisplaySettings.ShowLocationTitle = true;

            return realmIssueDisplaySettings;
        }
    }

    #endregion
}
