/*
 * Resets a process display settings object to default visibility for both its process-level and
 * form-level fields, and sets both timestamps to the current time. The same instance is modified
 * and returned for chaining.
 */
namespace Business.Extension.UserInterface
{
    #region Imports

    using Data.RealmDatabase.Model.UserInterface;
    using System;

    #endregion

    #region Class Definition

    public static class RealmProcessDisplaySettingsExtensions
    {
        public static RealmProcessDisplaySettings InitializeToDefault(this RealmProcessDisplaySettings realmProcessDisplaySettings)
        {
            // The two timestamps come from separate DateTimeOffset.Now reads and may differ
            // slightly.
            realmProcessDisplaySettings.CreatedDate = DateTimeOffset.Now;
            realmProcessDisplaySettings.LastModifiedDate = DateTimeOffset.Now;
            realmProcessDisplaySettings.ShowDrawingTitle = true;
            realmProcessDisplaySettings.ShowLocationTitle = true;
            // For forms, the creator, created date, received date and percentage are hidden.
            // Document and item counts, status, template title and thumbnail are shown.
            realmProcessDisplaySettings.ShowFormCreatedBy = false;
            realmProcessDisplaySettings.ShowFormCreatedDate = false;
            realmProcessDisplaySettings.ShowFormReceivedDate = false;
            realmProcessDisplaySettings.ShowFormDocumentCount = true;
            realmProcessDisplaySettings.ShowFormItemCount = true;
            realmProcessDisplaySettings.ShowFormPercentage = false;
            realmProcessDisplaySettings.ShowFormStatus = true;
            realmProcessDisplaySettings.ShowFormTemplateTitle = true;
            realmProcessDisplaySettings.ShowFormThumbnail = true;
            // Process fields hide the same four items as forms, plus the label and the thumbnail.
            // The thumbnail is therefore shown for forms but hidden for processes, while the issue
            // defaults show both label and thumbnail.
            realmProcessDisplaySettings.ShowProcessClientId = true;
            realmProcessDisplaySettings.ShowProcessCreatedBy = false;
            realmProcessDisplaySettings.ShowProcessCreatedDate = false;
            realmProcessDisplaySettings.ShowProcessReceivedDate = false;
            realmProcessDisplaySettings.ShowProcessDocumentCount = true;
            realmProcessDisplaySettings.ShowProcessItemCount = true;
            realmProcessDisplaySettings.ShowProcessPercentage = false;
            realmProcessDisplaySettings.ShowProcessStatus = true;
            realmProcessDisplaySettings.ShowProcessTitle = true;
            realmProcessDisplaySettings.ShowProcessSubtitle = true;
            realmProcessDisplaySettings.ShowProcessLabel = false;
            realmProcessDisplaySettings.ShowProcessThumbnail = false;

            return realmProcessDisplaySettings;
        }
    }

    #endregion
}
