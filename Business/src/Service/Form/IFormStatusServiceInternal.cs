/*
 * Extends the form status service with two Realm-level calls. One looks up the default status of a
 * form template. The other adds a status history entry for a form, with a status, a creation date
 * and an optional note that is null by default.
 */
using System;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Realms;

namespace Business.Service.Form
{
    using Data.RealmDatabase.Model.Process;

    public interface IFormStatusServiceInternal : IFormStatusService
    {
        RealmFormStatus GetDefaultFormStatus(
            Realm realm,
            RealmFormTemplate formTemplate
        );

        RealmFormStatusHistory AddFormStatusHistory(
            Realm                    realm,
            RealmForm                realmForm,
            RealmFormStatus          realmFormStatus,
            DateTimeOffset           createdDate,
            string                   note = null
        );
    }
}
