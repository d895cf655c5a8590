/*
 * Converts a pulled completion value for a form into its Realm model. It stores the form and
 * template ids, the completion value and dates, and resolves only the process.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class InaccessibleFormPercentageCompleteExtensions {

        public static RealmInaccessibleFormPercentageComplete ToDB(this SyncPullInaccessibleFormPercentageCompleteDTO formDTO,
            Func<string, RealmProcess> processResolver)
        {
            formDTO.AssertNotNull(nameof(formDTO));
            // FormId and FormTemplateId are kept as plain ids with no resolver, so no form object
            // is attached. A null processResolver leaves Process null while ProcessId is kept.
            return new RealmInaccessibleFormPercentageComplete
            {
                Id = formDTO.Id,

                FormId = formDTO.FormId,
                FormTemplateId = formDTO.FormTemplateId,

                ProcessId = formDTO.ProcessId,
                Process = processResolver?.Invoke(formDTO.ProcessId),

                FormPercentageComplete = formDTO.FormPercentageComplete,

                CreatedDate = formDTO.CreatedDate,
                ReceivedDate = formDTO.ReceivedDate,
                SyncedDate = formDTO.SyncedDate
             };
        }
    }
}
